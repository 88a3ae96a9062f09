/*
 * Wraps a BarcodeEntity and exposes its linear-barcode fields through read-only properties that
 * read the entity on each access. Unlike DataMatrixShapeModel, it implements no interface, holds
 * no state besides the entity, returns Text without changing its case, and has no export method.
 * Each getter passes any exception with this instance to QPK.A and rethrows it.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
	internal class LinearBarcodeModel
	{
		private BarcodeEntity barcodeData;

		public string Shape
		{
			get
			{
				try
				{
					// Uses the same QOK.A argument as DataMatrixShapeModel.Shape, so both models
					// report the same text.
					return QOK.A(142406);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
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
					return barcodeData.Angle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public bool Is_Flip_Horizontally
		{
			get
			{
				try
				{
					return barcodeData.Is_Flip_Horizontally;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public bool Is_Flip_Vertically
		{
			get
			{
				try
				{
					return barcodeData.Is_Flip_Vertically;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public List<float> Location
		{
			get
			{
				try
				{
					return barcodeData.Location;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public string Type
		{
			get
			{
				LinearBarcodeWMType result = default(LinearBarcodeWMType);
				try
				{
					result = barcodeData.BarcodeStyle;
					// Returns the enum member name of BarcodeStyle; an undefined value prints as
					// its number.
					return result.ToString();
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public string Text
		{
			get
			{
				try
				{
					// Returned as stored, so lowercase characters are kept here, unlike the Data
					// Matrix model.
					return barcodeData.Text;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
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
					return barcodeData.Height;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public bool Is_Invert
		{
			get
			{
				try
				{
					return barcodeData.Is_Invert;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public bool Is_Enable_Quiet_Zone
		{
			get
			{
				try
				{
					return barcodeData.Is_Enable_Quiet_Zone;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public MarkingOrder Marking_Order
		{
			get
			{
				try
				{
					return barcodeData.Marking_Order;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public INamedBarcodeHatchPattern BarcodeHatchPattern
		{
			get
			{
				try
				{
					return barcodeData.BarcodeHatchPattern;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public LinearBarcodeModel(BarcodeEntity barcodeData)
		{
			// No null check: a null entity only surfaces when a getter other than Shape is read.
			this.barcodeData = barcodeData;
		}
	}
}
