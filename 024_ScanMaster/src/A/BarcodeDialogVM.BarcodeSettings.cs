/*
 * Exposes the barcode dialog's layout and symbology settings (flip, size, angle, marking order,
 * and QR, Micro QR and Data Matrix options) as bindable properties on this partial view model.
 * Nearly every property reads and writes the base property store through GetFromStore and
 * SetToStore, keyed by a lambda that names the property itself. Each accessor wraps its work in
 * try/catch, passes the exception and context to QPK, then rethrows. Some getters return a value
 * derived from ROK.A instead of the store while IsDynamic or a linear barcode is selected. Some
 * setters also raise change notifications for dependent properties such as Preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using ScanMasterDesigner.Framework.Wpf;
using DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize;
using MicroQRCodeSize = WelveVex.ScanDevice.Base.MicroQRCodeSize;
using MicroQRCodeMaskPattern = WelveVex.ScanDevice.Base.MicroQRCodeMaskPattern;

namespace A
{
	internal partial class BarcodeDialogVM : PropertyStoreViewModelBase, ICanvasDialog
	{
		/// <summary>
		/// While IsDynamic is true, the getter ignores the stored flag and returns a value derived
		/// from ROK.A, so the user's stored choice only takes effect in the non-dynamic case.
		/// </summary>
		public bool FlipHorizontally
		{
			get
			{
				try
				{
					if (this.IsDynamic)
					{
						return ROK.A(104943) != 0;
					}
					// The lambda refers to this same property, which the base class uses to pick
					// the store entry; it is not evaluated here, so it does not recurse into this
					// getter.
					return base.GetFromStore<bool>(() => this.FlipHorizontally);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					// The bare throw rethrows the original exception with its stack trace after
					// the exception and this instance have been passed to QPK.A.
					throw;
				}
			}
			set
			{
				try
				{
					// The value is stored even while IsDynamic is true; it becomes visible through
					// the getter only once IsDynamic turns false.
					base.SetToStore<bool>(() => this.FlipHorizontally, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The getter checks IsDynamic before IsLinearBarcodeSelected, so in dynamic mode the first
		/// ROK.A value wins even when a linear barcode is selected; the stored flag is read only
		/// when both checks are false.
		/// </summary>
		public bool FlipVertically
		{
			get
			{
				try
				{
					if (this.IsDynamic)
					{
						return ROK.A(104947) != 0;
					}
					if (this.IsLinearBarcodeSelected)
					{
						return ROK.A(104951) != 0;
					}
					return base.GetFromStore<bool>(() => this.FlipVertically);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore<bool>(() => this.FlipVertically, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float Width
		{
			get
			{
				// The local is declared outside the try so the value can be returned after the
				// try/catch; a failed read never reaches the return because the catch always
				// rethrows.
				float fromStore;
				try
				{
					fromStore = base.GetFromStore<float>(() => this.Width);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					// No range check is made here, so zero, negative or very large widths are
					// stored exactly as given.
					base.SetToStore<float>(() => this.Width, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float Height
		{
			get
			{
				float fromStore;
				try
				{
					fromStore = base.GetFromStore<float>(() => this.Height);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<float>(() => this.Height, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float Angle
		{
			get
			{
				float fromStore;
				try
				{
					fromStore = base.GetFromStore<float>(() => this.Angle);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					// The angle is stored as given, with no wrapping or clamping to any range.
					base.SetToStore<float>(() => this.Angle, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public MarkingOrder MarkingOrder
		{
			get
			{
				MarkingOrder fromStore;
				try
				{
					fromStore = base.GetFromStore<MarkingOrder>(() => this.MarkingOrder);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					// The order is written to the store before the change notification for
					// Preview, so any handler that rebuilds the preview reads the new marking
					// order.
					base.SetToStore<MarkingOrder>(() => this.MarkingOrder, value);
					base.RaisePropertyChanged<Bitmap>(() => this.Preview);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Maps each MarkingOrder value to a string; it is read and replaced as a whole dictionary
		/// through the store and is not copied here.
		/// </summary>
		public Dictionary<MarkingOrder, string> MarkingOrders
		{
			get
			{
				Dictionary<MarkingOrder, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<MarkingOrder, string>>(() => this.MarkingOrders);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<MarkingOrder, string>>(() => this.MarkingOrders, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// True when SelectedBarcodeSubType equals one of three types obtained from ROK.A and the
		/// value from ROK.A(104971) is nonzero, or when it equals a fourth ROK.A type. A null
		/// subtype fails every comparison, so the result is false.
		/// </summary>
		public bool CanSupportMultiline
		{
			get
			{
				// The subtype and type are declared before the try so the catch can pass the pair
				// being compared when the failure happened to QPK.B.
				BarcodeType? selectedBarcodeSubType = null;
				BarcodeType barcodeType = default(BarcodeType);
				try
				{
					selectedBarcodeSubType = this.SelectedBarcodeSubType;
					barcodeType = (BarcodeType)ROK.A(104955);
					// The non-short-circuit & evaluates both sides. GetValueOrDefault alone would
					// match a null subtype against a type whose value is the enum default, and the
					// != null term blocks that match.
					if (!(selectedBarcodeSubType.GetValueOrDefault() == barcodeType & selectedBarcodeSubType != null))
					{
						selectedBarcodeSubType = this.SelectedBarcodeSubType;
						barcodeType = (BarcodeType)ROK.A(104959);
						if (!(selectedBarcodeSubType.GetValueOrDefault() == barcodeType & selectedBarcodeSubType != null))
						{
							selectedBarcodeSubType = this.SelectedBarcodeSubType;
							barcodeType = (BarcodeType)ROK.A(104963);
							if (!(selectedBarcodeSubType.GetValueOrDefault() == barcodeType & selectedBarcodeSubType != null))
							{
								selectedBarcodeSubType = this.SelectedBarcodeSubType;
								barcodeType = (BarcodeType)ROK.A(104967);
								// Reached only when none of the first three types matched. The
								// result is simply whether the subtype equals this fourth type,
								// and no ROK.A flag is consulted.
								return selectedBarcodeSubType.GetValueOrDefault() == barcodeType & selectedBarcodeSubType != null;
							}
						}
					}
					// Shared result for a match on any of the first three types, so those three
					// behave identically.
					return ROK.A(104971) != 0;
				}
				catch (Exception ex)
				{
					// The locals hold the most recently compared subtype and type, which can be
					// any of the four pairs depending on how far the chain had gone.
					QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
					throw;
				}
			}
		}

		public QRCodeEncodingMode QRCodeEncodingMode
		{
			get
			{
				QRCodeEncodingMode fromStore;
				try
				{
					fromStore = base.GetFromStore<QRCodeEncodingMode>(() => this.QRCodeEncodingMode);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					// The encoding mode is stored with no dependent notifications, unlike
					// MarkingOrder or MicroQRCodeSize.
					base.SetToStore<QRCodeEncodingMode>(() => this.QRCodeEncodingMode, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public Dictionary<QRCodeEncodingMode, string> QRCodeEncodingModes
		{
			get
			{
				Dictionary<QRCodeEncodingMode, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<QRCodeEncodingMode, string>>(() => this.QRCodeEncodingModes);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<QRCodeEncodingMode, string>>(() => this.QRCodeEncodingModes, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public QRCodeErrorCorrectionLevel QRCodeErrorCorrectionLevel
		{
			get
			{
				QRCodeErrorCorrectionLevel fromStore;
				try
				{
					fromStore = base.GetFromStore<QRCodeErrorCorrectionLevel>(() => this.QRCodeErrorCorrectionLevel);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<QRCodeErrorCorrectionLevel>(() => this.QRCodeErrorCorrectionLevel, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public QRCodeSize QRCodeSize
		{
			get
			{
				QRCodeSize fromStore;
				try
				{
					fromStore = base.GetFromStore<QRCodeSize>(() => this.QRCodeSize);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<QRCodeSize>(() => this.QRCodeSize, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public Dictionary<QRCodeSize, string> QRCodeSizes
		{
			get
			{
				Dictionary<QRCodeSize, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<QRCodeSize, string>>(() => this.QRCodeSizes);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<QRCodeSize, string>>(() => this.QRCodeSizes, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public QRCodeMaskPattern QRCodeMaskPattern
		{
			get
			{
				QRCodeMaskPattern fromStore;
				try
				{
					fromStore = base.GetFromStore<QRCodeMaskPattern>(() => this.QRCodeMaskPattern);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<QRCodeMaskPattern>(() => this.QRCodeMaskPattern, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public Dictionary<QRCodeMaskPattern, string> QRCodeMaskPatterns
		{
			get
			{
				Dictionary<QRCodeMaskPattern, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<QRCodeMaskPattern, string>>(() => this.QRCodeMaskPatterns);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<QRCodeMaskPattern, string>>(() => this.QRCodeMaskPatterns, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// The Micro QR size and mask types come from the scan device base namespace through the
		/// aliases at the top, not from the Ixtador barcode namespace.
		/// </summary>
		public MicroQRCodeSize MicroQRCodeSize
		{
			get
			{
				MicroQRCodeSize fromStore;
				try
				{
					fromStore = base.GetFromStore<MicroQRCodeSize>(() => this.MicroQRCodeSize);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<MicroQRCodeSize>(() => this.MicroQRCodeSize, value);
					// Changing the size raises a notification for
					// EnableMicroQRCodeErrorCorrectionLevel, so bindings reevaluate that property
					// whenever a new size is stored.
					base.RaisePropertyChanged<bool>(() => this.EnableMicroQRCodeErrorCorrectionLevel);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public Dictionary<MicroQRCodeSize, string> MicroQRCodeSizes
		{
			get
			{
				Dictionary<MicroQRCodeSize, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<MicroQRCodeSize, string>>(() => this.MicroQRCodeSizes);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<MicroQRCodeSize, string>>(() => this.MicroQRCodeSizes, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public MicroQRCodeMaskPattern MicroQRCodeMaskPattern
		{
			get
			{
				MicroQRCodeMaskPattern fromStore;
				try
				{
					fromStore = base.GetFromStore<MicroQRCodeMaskPattern>(() => this.MicroQRCodeMaskPattern);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<MicroQRCodeMaskPattern>(() => this.MicroQRCodeMaskPattern, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public Dictionary<MicroQRCodeMaskPattern, string> MicroQRCodeMaskPatterns
		{
			get
			{
				Dictionary<MicroQRCodeMaskPattern, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<MicroQRCodeMaskPattern, string>>(() => this.MicroQRCodeMaskPatterns);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<MicroQRCodeMaskPattern, string>>(() => this.MicroQRCodeMaskPatterns, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Holds a DataMatrixSize-to-string map in the store, with the same whole-dictionary read
		/// and replace and the same rethrow behavior as the other option maps.
		/// </summary>
		public Dictionary<DataMatrixSize, string> DataMatrixSizes
		{
			get
			{
				Dictionary<DataMatrixSize, string> fromStore;
				try
				{
					fromStore = base.GetFromStore<Dictionary<DataMatrixSize, string>>(() => this.DataMatrixSizes);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
				return fromStore;
			}
			set
			{
				try
				{
					base.SetToStore<Dictionary<DataMatrixSize, string>>(() => this.DataMatrixSizes, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}
	}
}
