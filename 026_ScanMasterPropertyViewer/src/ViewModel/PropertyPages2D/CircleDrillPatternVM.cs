/*
 * Exposes the settings of a circle drill pattern to a property page as bindable nullable values,
 * reading and writing them through the base DrillPatternVM helpers with each pattern cast to
 * CircleDrillPattern. A setter hands the new value to SetFloatPropertyValue or
 * SetBoolPropertyValue and, only when that returns true, records it with SetToStore and raises
 * change notices for properties derived from it. MinRadiusMaximumValue and DeltaRadiusMaximumValue
 * cap the radius inputs at MaxRadius when OverrideCircleRadius is true, so the MaxRadius and
 * OverrideCircleRadius setters refresh them. Every member logs any exception with
 * Logger.Logger.Log and rethrows it.
 */
using ScanMaster.Data.Drill;
using System;

using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	/// <summary>
	/// This is the ViewModel class for control of the properties of CircleDrillPattern 
	/// </summary>
	class CircleDrillPatternVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.DrillPatternVM
	{
		#region constructors
		/// <summary>
		/// Creates a new instance
		/// </summary>
		public CircleDrillPatternVM()
			: base()
		{


		}
		#endregion

		#region properties
		/// <summary>
		/// Float setters ignore null, so clearing the input leaves the pattern value unchanged, and
		/// ValidateLengthProperty must return true before anything is written.
		/// </summary>
		public float? MaxRadius
		{
			get { try { return this.GetFloatPropertyValue(dp => ((CircleDrillPattern)dp).MaxRadius); } catch (Exception ex) { Logger.Logger.Log(ex); throw; } }
			set 
			{
				try
				{
					if (value != null && ValidateLengthProperty((float)value))
					{
						if (this.SetFloatPropertyValue((dp, val) => ((CircleDrillPattern)dp).MaxRadius = val, (float)value))
						{
							// MinRadiusMaximumValue and DeltaRadiusMaximumValue both read
							// MaxRadius, so their bound limits are re-announced after it changes.
							this.SetToStore(() => MaxRadius, value);
							this.RaisePropertyChanged(() => MinRadiusMaximumValue);
							this.RaisePropertyChanged(() => DeltaRadiusMaximumValue);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					// A bare throw rethrows the original exception with its stack trace after it
					// has been logged.
					throw;
				}
			}
		}

		public float? MinRadius
		{
			get { try { return this.GetFloatPropertyValue(dp => ((CircleDrillPattern)dp).MinRadius); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set 
			{
				try
				{
					// MinRadius is checked with ValidateLengthProperty.
					// A null entry is ignored.
					if (value != null && ValidateLengthProperty((float)value))
					{
						if (this.SetFloatPropertyValue((dp, val) => ((CircleDrillPattern)dp).MinRadius = val, (float)value))
						{
							bool add = this.SetToStore(() => MinRadius, value);
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		public float? DeltaRadius
		{
			get { try { return this.GetFloatPropertyValue(dp => ((CircleDrillPattern)dp).DeltaRadius); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set 
			{
				try
				{
					// Only null is filtered here; no ValidateLengthProperty check is made before
					// the value is written.
					if (value != null)
					{
						if (this.SetFloatPropertyValue((dp, val) => ((CircleDrillPattern)dp).DeltaRadius = val, (float)value))
						{
							bool add = this.SetToStore(() => DeltaRadius, value);

						}
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		public bool? OverrideCircleRadius
		{
			get { try { return this.GetBoolPropertyValue(dp => ((CircleDrillPattern)dp).UsePointRadiusAsMaxRadius); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set 
			{
				try
				{
					// The nullable value is passed through as is, so a null reaches
					// SetBoolPropertyValue instead of being filtered out as in the float setters.
					if (this.SetBoolPropertyValue((dp, val) => ((CircleDrillPattern)dp).UsePointRadiusAsMaxRadius = val, value))
					{
						bool add =this.SetToStore(() => OverrideCircleRadius, value);
						// Switching the override changes which cap applies and whether MaxRadius
						// can be edited, so all three derived properties are re-announced.
						this.RaisePropertyChanged(() => IsMaxRadiusEditable);
						this.RaisePropertyChanged(() => MinRadiusMaximumValue);
						this.RaisePropertyChanged(() => DeltaRadiusMaximumValue);
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		public float? RevsPerCircle
		{
			get { try { return this.GetFloatPropertyValue(dp => ((CircleDrillPattern)dp).RevsPerCircle); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set 
			{
				try
				{
					// RevsPerCircle goes through the same length validation as the radii before it
					// is written.
					if (value != null && ValidateLengthProperty((float)value))
					{
						if (this.SetFloatPropertyValue((dp, val) => ((CircleDrillPattern)dp).RevsPerCircle = val, (float)value))
						{
							this.SetToStore(() => RevsPerCircle, value);

						}
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		public bool? IsClockwise
		{
			get { try { return this.GetBoolPropertyValue(dp => ((CircleDrillPattern)dp).IsClockwise); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set 
			{
				try
				{
					if (this.SetBoolPropertyValue((dp, val) => ((CircleDrillPattern)dp).IsClockwise = val, value))
					{
						bool add =this.SetToStore(() => IsClockwise, value);
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		public bool? IsConcentricCirclesEnabled
		{
			get { try { return this.GetBoolPropertyValue(dp => ((CircleDrillPattern)dp).IsConcentricCirclesEnabled); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } }
			set
			{
				try
				{
					if (this.SetBoolPropertyValue((dp, val) => ((CircleDrillPattern)dp).IsConcentricCirclesEnabled = val, value))
					{
						bool add =this.SetToStore(() => IsConcentricCirclesEnabled, value);
						this.RaisePropertyChanged(() => IsConcentricCirclesEnabled);
					}
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// When OverrideCircleRadius is true the result follows IsPropertyEditable; when it is
		/// false or null, MaxRadius is always editable.
		/// </summary>
		public bool IsMaxRadiusEditable { get { try { return (this.OverrideCircleRadius == true ? this.IsPropertyEditable : true); } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } } }
		
		public float MinRadiusMaximumValue
		{
			get
			{
				try
				{
					// Example: OverrideCircleRadius true and MaxRadius 5 give a cap of 5; with the
					// override false or null, or MaxRadius null, the cap falls back to
					// LengthMaximumValue.
					return ((OverrideCircleRadius == true && MaxRadius != null) ? (float)MaxRadius : LengthMaximumValue);
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, this.OverrideCircleRadius, this.MaxRadius);
					throw;
				}
			}
		}

		public float DeltaRadiusMaximumValue
		{
			get
			{
				try
				{
					// Uses the same rule as MinRadiusMaximumValue, so the two caps are always
					// equal.
					return ((OverrideCircleRadius == true && MaxRadius != null) ? (float)MaxRadius : LengthMaximumValue);
				}
				catch (Exception ex)
				{
					Logger.Logger.Log(ex, this, this.OverrideCircleRadius, this.MaxRadius);
					throw;
				}
			}
		}

		#endregion

		/// <summary>
		/// DrillPatternVMInfo returns a pair for the Circle type; Item1 supplies IsPatternType and
		/// Item2 supplies DrillPatternName.
		/// </summary>
		public override bool IsPatternType { get { try { return DrillPatternVM.DrillPatternVMInfo(DrillPatternType.Circle).Item1; } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } } }

		public override string DrillPatternName { get { try { return DrillPatternVM.DrillPatternVMInfo(DrillPatternType.Circle).Item2; } catch (Exception ex) { Logger.Logger.Log(ex, this); throw; } } }

		/// <summary>
		/// Raises change notifications for all circle pattern properties
		/// </summary>
		public override void UpdatePatternVM()
		{
			try
			{
				// Base notifications are raised first, then every circle property, including the
				// derived limits and editability, so bindings re-read their values from the
				// current patterns.
				base.UpdatePatternVM();
				this.RaisePropertyChanged(() => MinRadius);
				this.RaisePropertyChanged(() => DeltaRadius);
				this.RaisePropertyChanged(() => MaxRadius);
				this.RaisePropertyChanged(() => RevsPerCircle);
				this.RaisePropertyChanged(() => OverrideCircleRadius);
				this.RaisePropertyChanged(() => IsMaxRadiusEditable);
				this.RaisePropertyChanged(() => MinRadiusMaximumValue);
				this.RaisePropertyChanged(() => DeltaRadiusMaximumValue);
				this.RaisePropertyChanged(() => RevsPerCircle);
				this.RaisePropertyChanged(() => IsClockwise);
				this.RaisePropertyChanged(() => IsConcentricCirclesEnabled);
				this.RaisePropertyChanged(() => PointByPointLabelText);
			}
			catch (Exception ex)
			{
				Logger.Logger.Log(ex, this);
				throw;
			}
		}
	}


}
