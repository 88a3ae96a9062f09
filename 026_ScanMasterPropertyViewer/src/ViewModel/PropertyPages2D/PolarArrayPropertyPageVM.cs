/*
 * Backs the polar array property page. Each public property reads and writes the selected shapes
 * through a private get/set callback pair passed to the base class helpers (GetFloatPropertyValue,
 * SetFloatPropertyValue and the like), then stores the accepted value and raises notifications for
 * the values that depend on it. Item count, spacing angle and total angle are coupled: the shape
 * holds only the count and the spacing in radians, the page works in degrees, and the total is
 * derived on read. All changes to these three, and all live input checks, go through
 * ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray together with the page's lock state.
 * Most members log exceptions through ExceptionHandler and rethrow them.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Globalization;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	/// <summary>
	/// The attribute pairs this view model with the PolarArrayPropertyPage view. The base class
	/// supplies the shared read/write helpers, the location and angle checks, and the reference
	/// position hook.
	/// </summary>
	[ScanMasterDesigner.Framework.Wpf.Controls.Docking.DataTemplateView(typeof(ScanMaster.PropertyViewer.View.Shapes2D.PolarArrayPropertyPage))]
	internal class PolarArrayPropertyPageVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.TwoDShapePropertyPageVM
	{
		// Passed where the setters take preserveReferencePosition: off, as the other pages set
		// these values.
		private const bool UseInterpolateTransition = false;

		#region Data Members
		/// <summary>
		/// Lock state passed to every polar array validation. It lives only on this page object and
		/// is never written to a shape.
		/// </summary>
		private ScanMaster.PropertyViewer.PolarArrayItemState _lockState; 
		#endregion
        #region Constructors

        public PolarArrayPropertyPageVM(System.Collections.ObjectModel.ObservableCollection<ScanMaster.PropertyViewer.ViewModel.Shapes2D.Shape2DViewModel> shape2Ds, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService service):
			base(shape2Ds, service)
		{
            // Validations use LockNone until LockState is set.
            _lockState = ScanMaster.PropertyViewer.PolarArrayItemState.LockNone;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets/Sets the X coordinate of the center of the Polar Array.
		/// </summary>
		public float? CenterX
		{
			get
			{
				try
				{
					// Runs GetCenterX for the selected shapes. The base helper decides how their
					// values combine into the nullable result.
					return GetFloatPropertyValue(GetCenterX);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					// throw; rethrows the same exception after logging, so the caller still sees
					// the original stack trace.
					throw;
				}
			}
			set
			{
				try
				{
					// A null value is ignored and nothing is written.
					if (value != null)
					{
						if (ValidateLocationProperty((float)value.Value))
						{
							// Writes to the shapes first. The value is stored and the reference
							// position display refreshed only when the base helper reports
							// success.
							if (SetFloatPropertyValue(SetCenterX, (float)value.Value, UseInterpolateTransition))
							{
								bool result = SetToStore(() => CenterX, value);
								UpdateReferencePositionUI();
							}
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the Y coordinate of the center of the Polar Array.
		/// </summary>
		public float? CenterY
		{
			get
			{
				try
				{
					return GetFloatPropertyValue(GetCenterY);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						if (ValidateLocationProperty((float)value.Value))
						{
							if (SetFloatPropertyValue(SetCenterY, (float)value.Value, UseInterpolateTransition))
							{
								SetToStore(() => CenterY, value);
								UpdateReferencePositionUI();
							}
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the Z coordinate of the center of the Polar Array.
		/// </summary>
		public float? CenterZ
		{
			get
			{
				try
				{
					return GetFloatPropertyValue(GetCenterZ);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						// The && short-circuits, so the shape is written only after the location
						// check passes. Unlike X and Y, a Z change does not call
						// UpdateReferencePositionUI.
						if (ValidateLocationProperty((float)value.Value) && SetFloatPropertyValue(SetCenterZ, (float)value.Value, UseInterpolateTransition))
						{
                            bool result = SetToStore(() => CenterZ, value);
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the number of items of the Polar Array. Specifies 
		/// how many items are there on the Polar Array.
		/// </summary>
		public int? NoOfItems
		{
			get
			{
				try
				{
					return GetIntPropertyValue(GetNumberOfItems);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						// There is no range check before this call. The coupled validation runs
						// inside SetNumberOfItems and may rewrite the spacing, and the total is
						// derived from count and spacing, so both angle bindings are refreshed
						// after a success.
						if (SetIntPropertyValue(SetNumberOfItems, value.Value, UseInterpolateTransition))
						{
							bool result = SetToStore(() => NoOfItems, value);
							RaisePropertyChanged(()=>TotalAngle);
							RaisePropertyChanged(() => AngleBetweenItems);
                            UpdateReferencePositionUI();
                        }
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the angle between items of the Polar Array. Specifies 
		/// how much angle between items on the Polar Array.
		/// </summary>
		public float? AngleBetweenItems
		{
			get
			{
				try
				{
					return GetFloatPropertyValue(GetAngleBetweenItems);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						// ValidateAngleProperty screens the single angle before the coupled
						// validation inside SetAngleBetweenItems.
						if (ValidateAngleProperty((float)value))
						{
							if (SetFloatPropertyValue(SetAngleBetweenItems, (float)value.Value, UseInterpolateTransition))
							{
								bool result = SetToStore(() => AngleBetweenItems, value);
								// The coupled validation may also rewrite the item count, and the
								// total depends on both count and spacing, so the view re-reads
								// both.
								RaisePropertyChanged(() => NoOfItems);
								RaisePropertyChanged(() => TotalAngle);
                                UpdateReferencePositionUI();
                            }
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the total angle swept of the Polar Array. 
		/// </summary>
		public float? TotalAngle
		{
			get
			{
				try
				{
					return GetFloatPropertyValue(GetTotalAngle);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						if (ValidateAngleProperty((float)value))
						{
							// The shape has no total field. SetTotalAngle turns the total into a
							// count and spacing, so those two bindings are refreshed, and the next
							// read of TotalAngle recomputes the total in GetTotalAngle.
							if (SetFloatPropertyValue(SetTotalAngle, (float)value.Value, UseInterpolateTransition))
							{
								SetToStore(() => TotalAngle, value);
								RaisePropertyChanged(() => NoOfItems);
								RaisePropertyChanged(() => AngleBetweenItems);
                                UpdateReferencePositionUI();
                            }
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets whether each item of the Polar Array is rotated.
		/// </summary>
		public bool? IsRotateEachItem
		{
			get
			{
				try
				{
					return GetBoolPropertyValue(GetRotateEachItem);
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					// There is no null check here. The nullable goes straight to
					// SetBoolPropertyValue, which decides what a null means.
					if (SetBoolPropertyValue(SetRotateEachItem, value, UseInterpolateTransition))
					{
						SetToStore(() => IsRotateEachItem, value);
                        UpdateReferencePositionUI();
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets/Sets the state of lock as enum .
		/// </summary>
		public object LockState
		{
			get
			{
				try
				{
					// Returns the field boxed as object instead of reading the shapes.
					return _lockState;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value != null)
					{
						// SetLockState, reached through the base helper, ignores its shape
						// argument and only stores the value in _lockState. No angle or count
						// notifications are raised, so the new lock takes effect at the next
						// validation.
						if (SetEnumPropertyValue<object>(SetLockState, value, UseInterpolateTransition))
						{
							bool result = SetToStore(() => LockState, value);
						}
					}
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Return the maximum number of items
		/// </summary>
		public static int NumberOfItemsMaximumValue
		{
			get
			{
				try
				{
					// Forwards the shared limit from ShapePropertyUtil so the view can bind to it
					// through this static property.
					return ScanMaster.PropertyViewer.ShapePropertyUtil.NumberOfItemsMaximumValue;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception);
					throw;
				}
			}
		}
		/// <summary>
		/// Return the minimum number of items
		/// </summary>
		public static int NumberOfItemsMinimumValue
		{
			get
			{
				try
				{
					return ScanMaster.PropertyViewer.ShapePropertyUtil.NumberOfItemsMinimumValue;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets the custom total angle validation command.
		/// </summary>
		/// <value>The custom total angle validation command.</value>
		public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> CustomTotalAngleValidationCommand
		{
			get
			{
				try
				{
					// Exposes the private callback as a delegate. The callback reports a failure
					// by setting IsValid and Error on the args it receives.
					return TotalAngleValidationCallback;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets the custom angle between items validation command.
		/// </summary>
		/// <value>The custom angle between items validation command.</value>
		public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> CustomAngleBetweenItemsValidationCommand
		{
			get
			{
				try
				{
					// Same pattern as the total angle command, for the spacing field.
					return AngleBetweenItemsValidationCallback;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
		}
		/// <summary>
		/// Gets the custom no of items validation command.
		/// </summary>
		/// <value>The custom no of items validation command.</value>
		public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<int>> CustomNumberOfItemsValidationCommand
		{
			get
			{
				try
				{
					// Same pattern, with int args for the item count field.
					return NumberOfItemsValidationCallback;
				}
				catch (Exception exception)
				{
					ExceptionHandler.Handle(exception, this);
					throw;
				}
			}
		} 
		#endregion

		#region Event Handlers
		/// <summary>
		/// Sets the X coordinate of the center.
		/// </summary>
		private void SetCenterX(IxtadorShape shape, float value)
		{
			try
			{
				// If shape is not an IxtadorPolarArray, the as-cast yields null and the member
				// access throws NullReferenceException, which is logged and rethrown. The setter
				// callbacks in this file end with InvalidateShape after they change the shape.
				var polarArray = shape as IxtadorPolarArray;
				(shape as IxtadorPolarArray).Center.X = value;
                polarArray.InvalidateShape();
            }
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
		}

		private float GetCenterX(IxtadorShape shape)
		{
			try
			{
				// Same as-cast rule: a non-polar-array shape throws here.
				return (shape as IxtadorPolarArray).Center.X;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}
		/// <summary>
		/// Sets the Y coordinate of the center.
		/// </summary>
		private void SetCenterY(IxtadorShape shape, float value)
		{
			try
			{
				var polarArray = shape as IxtadorPolarArray;
				(shape as IxtadorPolarArray).Center.Y = value;
                polarArray.InvalidateShape();
            }
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
		}

		private float GetCenterY(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorPolarArray).Center.Y;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Sets the Z coordinate of the center.
		/// </summary>
		private void SetCenterZ(IxtadorShape shape, float value)
		{
			try
			{
				var polarArray = shape as IxtadorPolarArray;
				// This uses the polarArray variable for both the write and the invalidate, unlike
				// the X and Y setters, but the behaviour is the same.
				polarArray.Center.Z = value;
                polarArray.InvalidateShape();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
		}

		private float GetCenterZ(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorPolarArray).Center.Z;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}


		/// <summary>
		/// Sets number of items property.
		/// </summary>
		private void SetNumberOfItems(IxtadorShape shape, int value)
		{
			// Reads the current spacing and total in degrees from this page's own properties. The
			// validation then adjusts them through refs for the requested count under _lockState.
			// Only the count and spacing are written back. For example, if validation leaves the
			// spacing at 45, the shape receives ToRadians(45) ≈ 0.785.
			string ErrorMessage = string.Empty;
			IxtadorPolarArray polarArray = null;

			int newNumberOfItems = value;
			float angleBetweenItems = 0;
			float totalAngle = 0;
			try
			{
				polarArray = shape as IxtadorPolarArray;
				// If either property reads null, .Value throws InvalidOperationException, which
				// the catch below logs and rethrows.
				angleBetweenItems = AngleBetweenItems.Value;
				totalAngle = TotalAngle.Value;
				if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.NumberOfItems, ref newNumberOfItems, ref angleBetweenItems, ref totalAngle, ref ErrorMessage))
				{
					// On rejection, the dialog shows the base class angle limits, formatted for
					// the current culture, and the shape keeps its old count and spacing.
					System.Windows.Forms.DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, global::A.VPK.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
				}
				else
				{
					polarArray.NumberOfItems = newNumberOfItems;
					polarArray.AngleBetweenItems = Ixtador.Framework.Util.MathUtil.ToRadians(angleBetweenItems);
				}
				// Runs on both branches, so the shape is invalidated even when nothing was
				// written.
				polarArray.InvalidateShape();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
        }

		/// <summary>
		/// Gets number of items property.
		/// </summary>
		private int GetNumberOfItems(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorPolarArray).NumberOfItems;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Sets angle between items property.
		/// </summary>
		private void SetAngleBetweenItems(IxtadorShape shape, float value)
		{
			// Same flow as SetNumberOfItems, but the spacing is the input. The count and total
			// come from this page's properties. Because the validation may change the count, both
			// count and spacing are written on success.
			string ErrorMessage = string.Empty;
			IxtadorPolarArray polarArray = null;
			int numberOfItems = 0;
			float newAngleBetweenItems = value;
			float totalAngle = 0;
			try
			{
				polarArray = shape as IxtadorPolarArray;
				numberOfItems = NoOfItems.Value;
				totalAngle = TotalAngle.Value;
				if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.AngleBetweenItems, ref numberOfItems, ref newAngleBetweenItems, ref totalAngle, ref ErrorMessage))
				{
					System.Windows.Forms.DialogResult result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, global::A.VPK.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
				}
				else
				{
					polarArray.NumberOfItems = numberOfItems;
					polarArray.AngleBetweenItems = Ixtador.Framework.Util.MathUtil.ToRadians(newAngleBetweenItems);
				}
				// As in SetNumberOfItems, this runs whether or not the validation passed.
				polarArray.InvalidateShape();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
        }

		/// <summary>
		/// Gets angle between items property.
		/// </summary>
		private float GetAngleBetweenItems(IxtadorShape shape)
		{
			try
			{
				// The shape keeps the spacing in radians and the page shows degrees. For example,
				// 0.5236 rad reads as 30.
				double value = Ixtador.Framework.Util.MathUtil.ToDegrees((shape as IxtadorPolarArray).AngleBetweenItems);
				return (float)value;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Sets total angle property.
		/// </summary>
		private void SetTotalAngle(IxtadorShape shape, float value)
		{
			// The requested total is only an input to the validation. On success the validated
			// count and spacing are written, and the total is derived again on the next read. Any
			// value the validation leaves in newtotalAngle is not kept.
			string ErrorMessage = string.Empty;
			IxtadorPolarArray polarArray = null;
			int numberOfItems = 0;
			float angleBetweenItems = 0;
			float newtotalAngle = value;
			try
			{
				polarArray = shape as IxtadorPolarArray;
				numberOfItems = NoOfItems.Value;
				angleBetweenItems = AngleBetweenItems.Value;
				if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.TotalAngle, ref numberOfItems, ref angleBetweenItems, ref newtotalAngle, ref ErrorMessage))
				{
					ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, global::A.VPK.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
				}
				else
				{
					polarArray.NumberOfItems = numberOfItems;
					polarArray.AngleBetweenItems = Ixtador.Framework.Util.MathUtil.ToRadians(angleBetweenItems);
				}
				polarArray.InvalidateShape();
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
        }
		/// <summary>
		/// Gets total angle property.
		/// </summary>
		private float GetTotalAngle(IxtadorShape shape)
		{
			try
			{
				// Derives the total from count and spacing. For example, 4 items at 90 gives 360,
				// which is kept. 3 items at 45 gives 135, which is not 360, so it becomes 45 × 2 =
				// 90. A single item at 30 stays 30. The test against 360 compares floats exactly.
				var xy = (shape as IxtadorPolarArray);
				float angleBetweenItems = Ixtador.Framework.Util.MathUtil.ToDegrees(xy.AngleBetweenItems);
				float retValue = angleBetweenItems * xy.NumberOfItems;
				if (xy.NumberOfItems != 1)
				{
					if (retValue != 360)
					{
						retValue = angleBetweenItems * (xy.NumberOfItems - 1);
					}
				}
				return retValue;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Sets lock state property.
		/// </summary>
		private void SetLockState(IxtadorShape shape, object value)
		{
			try
			{
				// Unboxes to PolarArrayItemState. A boxed value of any other type throws
				// InvalidCastException. The shape argument is unused.
				_lockState = (PolarArrayItemState)value;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
		}

		/// <summary>
		/// Writes the flag onto the polar array and invalidates it. A non-polar-array shape makes
		/// the as-cast null and throws.
		/// </summary>
		private void SetRotateEachItem(IxtadorShape shape, bool value)
		{
			try
			{
				(shape as IxtadorPolarArray).RotateEachItem = value;
                (shape as IxtadorPolarArray).InvalidateShape();
            }
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape, value);
				throw;
			}
		}

		private bool GetRotateEachItem(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorPolarArray).RotateEachItem;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, shape);
				throw;
			}
		}

		/// <summary>
		/// Validates the total angle of the polar array.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;System.Single&gt;"/> instance containing the event data.</param>
		private void ValidateTotalAngle(Ixtador.Forms.Wpf.Controls.InputValidationArgs<float> args)
		{
			// Live check for a typed total angle. It combines the typed value with the page's
			// current count and spacing and calls the by-value validation overload, so neither the
			// shapes nor the page change. On failure the args are marked invalid and given the
			// message. On success they are left untouched.
			float? value = null;
			int numberOfItems = 0;
			float angleBetweenItems = 0, totalAngle = 0;
			string ErrorMessage = string.Empty;
			bool result = true;
			try
			{
				value = args.Value;
				if (value != null)
				{
					// .Value throws if the current count or spacing reads null. That exception is
					// logged and rethrown like any other.
					int? arrayNoOfItem = NoOfItems;
					numberOfItems = arrayNoOfItem.Value;
					value = AngleBetweenItems;
					angleBetweenItems = (float)value.Value;
					value = args.Value;
					totalAngle = (float)value.Value;
					ErrorMessage = string.Empty;
	                result = ValidAnglesAndNumberOfItems(PolarArrayItemState.NumberOfItems, numberOfItems, angleBetweenItems, totalAngle, ref ErrorMessage);

					if (!result)
					{
						args.IsValid = result;
						args.Error = ErrorMessage;
					}
				}
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		}

		/// <summary>
		/// Validates the number of items of the polar array.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;System.Int32&gt;"/> instance containing the event data.</param>
		private void ValidateNumberOfItems(Ixtador.Forms.Wpf.Controls.InputValidationArgs<int> args)
		{
			// Live check for a typed item count. It pairs the count with the page's current
			// spacing and total, and reports failure through IsValid and Error only.
			int? value = null;
			float? angleValue = null;
			int numberOfItems = 0;
			float angleBetweenItems = 0, totalAngle = 0;
			string ErrorMessage = string.Empty;
			bool result = true;
			try
			{
				value = args.Value;
				if (value != null)
				{
					numberOfItems = value.Value;
					angleValue = AngleBetweenItems;
					angleBetweenItems = (float)angleValue.Value;
					angleValue = TotalAngle;
					totalAngle = (float)angleValue.Value;
					ErrorMessage = string.Empty;
	                result = ValidAnglesAndNumberOfItems(PolarArrayItemState.AngleBetweenItems, numberOfItems, angleBetweenItems, totalAngle, ref ErrorMessage);

	                if (!result)
					{
						args.IsValid = result;
						args.Error = ErrorMessage;
					}
				}
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		}

		/// <summary>
		/// Validates the angle between items of the polar array.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;System.Single&gt;"/> instance containing the event data.</param>
		private void ValidateAngleBetweenItems(Ixtador.Forms.Wpf.Controls.InputValidationArgs<float> args)
		{
			// Live check for a typed spacing. It pairs the spacing with the page's current count
			// and total, and, like the other checks, writes nothing back.
			float? value = null;
			int numberOfItems = 0;
			float angleBetweenItems = 0, totalAngle = 0;
			string ErrorMessage = string.Empty;
			bool result = true;
			try
			{
				value = args.Value;
				if (value != null)
				{
					int? arrayNoOfItem = NoOfItems;
					numberOfItems = arrayNoOfItem.Value;
					value = args.Value;
					angleBetweenItems = (float)value.Value;
					value = TotalAngle;
					totalAngle = (float)value.Value;
					ErrorMessage = string.Empty;
	                result = ValidAnglesAndNumberOfItems(PolarArrayItemState.TotalAngle, numberOfItems, angleBetweenItems, totalAngle, ref ErrorMessage);

	                if (!result)
					{
						args.IsValid = result;
						args.Error = ErrorMessage;
					}
				}
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		} 
		/// <summary>
		/// Wraps the ref overload with by-value parameters, so values the validation rewrites are
		/// discarded and only the pass/fail result and ErrorMessage come back. The live checks use
		/// this overload. The Set callbacks call the ref overload so they keep the adjusted values.
		/// </summary>
		private bool ValidAnglesAndNumberOfItems(PolarArrayItemState selectedIndex, int noOfItem, float angleBetweenItems, float totalAngle, ref string ErrorMessage)
		{
			bool result = true;
			try
			{
				if (!ValidAnglesAndNumberOfItems(selectedIndex, ref noOfItem, ref angleBetweenItems, ref totalAngle, ref ErrorMessage))
				{				
					result = false;
				}
				return result;
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, selectedIndex, noOfItem, angleBetweenItems, totalAngle, ErrorMessage, result);
				throw;
			}
		}
		/// <summary>
		/// The one place where _lockState and the chosen PolarArrayItemState reach
		/// ShapePropertyUtil. The shared util may rewrite the count, spacing, total and
		/// ErrorMessage through the refs.
		/// </summary>
		private bool ValidAnglesAndNumberOfItems(PolarArrayItemState selectedIndex, ref int noOfItem, ref float angleBetweenItems, ref float totalAngle, ref string ErrorMessage)
		{
			try
			{
				return ScanMaster.PropertyViewer.ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(_lockState, selectedIndex, ref noOfItem, ref angleBetweenItems, ref totalAngle, ref ErrorMessage);
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, selectedIndex, noOfItem, angleBetweenItems, totalAngle, ErrorMessage);
				throw;
			}
		} 
		#endregion
		/// <see cref="TwoDShapePropertyPageVM.UpdatePropertyPageUIAccoringToReferencePositionChange"/>
		protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
		{
			// Override of the base reference position hook. It raises notifications so bindings
			// re-read CenterX and CenterY through their getters. CenterZ is not refreshed here.
			try
			{
				RaisePropertyChanged(() => CenterX);
				RaisePropertyChanged(() => CenterY);	
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this);
				throw;
			}
		}

		#region Private Methods
		/// <summary>
		/// Sets the total angle max min call back.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;Single&gt;"/> instance containing the event data.</param>
		private void TotalAngleValidationCallback(Ixtador.Forms.Wpf.Controls.InputValidationArgs<float> args)
		{
			// An exception from ValidateTotalAngle passes through ExceptionHandler.Handle both
			// there and here before it reaches the caller.
			try
			{
				ValidateTotalAngle(args);
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		}

		/// <summary>
		/// Sets the angle between items max min call back.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;Single&gt;"/> instance containing the event data.</param>
		private void AngleBetweenItemsValidationCallback(Ixtador.Forms.Wpf.Controls.InputValidationArgs<float> args)
		{
			try
			{
				// Same wrapper pattern for the spacing check, with the same double logging of a
				// failure.
				ValidateAngleBetweenItems(args);
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		}

		/// <summary>
		/// Sets the no of item max min call back.
		/// </summary>
		/// <param name="args">The <see cref="Ixtador.Forms.Wpf.Controls.InputValidationArgs&lt;System.Int32&gt;"/> instance containing the event data.</param>
		private void NumberOfItemsValidationCallback(Ixtador.Forms.Wpf.Controls.InputValidationArgs<int> args)
		{
			try
			{
				// Same wrapper pattern for the item count check.
				ValidateNumberOfItems(args);
			}
			catch (Exception exception)
			{
				ExceptionHandler.Handle(exception, this, args);
				throw;
			}
		} 
		#endregion
	}

}
