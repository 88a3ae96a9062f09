/*
 * Adapts a Barcode entity to IShape for Data Matrix codes. At construction it also configures the
 * entity's hatch pattern object and derives the matrix size and auto-expand setting. Most getters
 * read the entity live, but Is_Auto_Expand and DataMatrix_Size are stored in fields: the
 * constructor fills them and the setters can change them later. AddShapeFromExtentionDLL copies
 * these values into a new DataMatrixBarcodeShape, scaling the height and location, and appends it
 * to the caller's collection. The accessors and the export method pass exceptions to a QPK method
 * with the instance and any partial values, then rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
	internal class DataMatrixShapeModel : IShape, PRJ
	{
		private Barcode barcodeData;

		private bool isAutoExpand;

		private DataMatrixSize dataMatrixSize;

		public LaserMarkParameters LaserProperties
		{
			get
			{
				try
				{
					// Laser power here is a constant from ROK.esw, not a value read from the
					// entity.
					return new LaserMarkParameters(barcodeData.LaserPropertyHolder, (float)ROK.esw(38251));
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
				TwoDBarCode result = default(TwoDBarCode);
				try
				{
					// Reports the enum member name of TwoDBarCodeStyle. A value outside the
					// defined members prints as its number.
					result = barcodeData.TwoDBarCodeStyle;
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
					// Upper-cases the whole string, using the current culture, as soon as any
					// lowercase character appears. For example, "ab12" becomes "AB12", while
					// "AB12" is returned unchanged. A null Text makes Any throw
					// ArgumentNullException.
					if (barcodeData.Text.Any((char c)=> char.IsLower(c)))
					{
						return barcodeData.Text.ToUpper();
					}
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

		public bool Is_Auto_Expand
		{
			get
			{
				try
				{
					// Backed by a field the constructor sets, so the value reflects
					// TwoDBarcodeFixedCellSize at construction time unless a caller later
					// overrides it.
					return isAutoExpand;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
			set
			{
				try
				{
					isAutoExpand = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)value);
					throw;
				}
			}
		}

		public DataMatrixSize DataMatrix_Size
		{
			get
			{
				try
				{
					// Also fixed at construction from the entity's style and shape; a setter call
					// before export replaces it.
					return dataMatrixSize;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
			set
			{
				try
				{
					dataMatrixSize = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)value);
					throw;
				}
			}
		}

		public DataMatrixFormat DataTrix_Format
		{
			get
			{
				try
				{
					// Not read from the entity: every instance reports the same cast constant.
					return (DataMatrixFormat)ROK.A(38255);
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
					return barcodeData.Laser_Properties;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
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
					return barcodeData.ArrayRows;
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
					return barcodeData.ArrayColumns;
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
					return (0f - barcodeData.ArrayAngle) * (float)ROK.esw(38259) / (float)ROK.esw(38263);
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
					return barcodeData.ColumnSpacing;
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
					// As in the arc model, only the row spacing is negated; a RowSpacing of 5
					// gives -5.
					return 0f - barcodeData.RowSpacing;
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
					// Base flag plus one OR-ed bit for each array setting that differs from its
					// compared value.
					result = (IxtadorShapeFlags)ROK.A(38267);
					if (barcodeData.ShowArrayShape != ROK.A(38271))
					{
						result |= (IxtadorShapeFlags)ROK.A(38275);
					}
					if (barcodeData.MarkArrayShape != ROK.A(38279))
					{
						result |= (IxtadorShapeFlags)ROK.A(38283);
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

		public DataMatrixShapeModel(Barcode barcodeData)
		{
			// The field must be set first because BarcodeHatchPattern reads through it. The
			// constructor has no try/catch, so failures here propagate without passing through
			// QPK. When SpotMarkingStyle matches the compared value, the pattern is cast to CSJ
			// and given the spot duration. Any cast here throws InvalidCastException if the
			// entity's pattern is of another type.
			this.barcodeData = barcodeData;
			if ((int)barcodeData.SpotMarkingStyle == ROK.A(38315))
			{
				((CSJ)(object)BarcodeHatchPattern).Duration = barcodeData.SpotMarkDuration;
			}
			else
			{
				// Every other style treats the pattern as RasterLayerMarker, a line raster, and sets its
				// direction, gap and serpentine order.
				if ((int)barcodeData.RasterScanDir == 0)
				{
					((RasterLayerMarker)(object)BarcodeHatchPattern).Is_Vertical = ROK.A(38319) != 0;
				}
				else
				{
					((RasterLayerMarker)(object)BarcodeHatchPattern).Is_Vertical = ROK.A(38323) != 0;
				}
				((RasterLayerMarker)(object)BarcodeHatchPattern).Line_Gap = ROK.esw(38327) / barcodeData.Resolution;
				// Picks one of two constants depending on whether BiDirectionalRaster is zero; the
				// constant becomes a bool by comparing it with zero.
				if ((int)barcodeData.BiDirectionalRaster == 0)
				{
					((RasterLayerMarker)(object)BarcodeHatchPattern).IsSerpentine = ROK.A(38331) != 0;
				}
				else
				{
					((RasterLayerMarker)(object)BarcodeHatchPattern).IsSerpentine = ROK.A(38335) != 0;
				}
			}
			// One size applies only when the style is the enum's zero value and the shape matches
			// the compared constant. Any other style or shape gets the other size. The assignment
			// goes through the same setter that callers use.
			if ((int)barcodeData.TwoDBarCodeStyle == 0 && barcodeData.TwoDBarcodeShape == ROK.A(38339))
			{
				DataMatrix_Size = (DataMatrixSize)ROK.A(38343);
			}
			else
			{
				DataMatrix_Size = (DataMatrixSize)ROK.A(38347);
			}
			// Auto-expand is chosen by an exact match on TwoDBarcodeFixedCellSize; every other
			// value takes the alternative.
			if (barcodeData.TwoDBarcodeFixedCellSize == ROK.A(38351))
			{
				Is_Auto_Expand = ROK.A(38355) != 0;
			}
			else
			{
				Is_Auto_Expand = ROK.A(38359) != 0;
			}
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			DataMatrixBarcodeShape dataMatrixBarcodeShape = default(DataMatrixBarcodeShape);
			try
			{
				// Text is read through the getter, so the exported text is already upper-cased.
				// Height and each location coordinate are multiplied by constants, so Location
				// must hold an entry at every index read.
				dataMatrixBarcodeShape = new DataMatrixBarcodeShape();
				dataMatrixBarcodeShape.Text = Text;
				dataMatrixBarcodeShape.Angle = Angle;
				dataMatrixBarcodeShape.AutoExpand = Is_Auto_Expand;
				dataMatrixBarcodeShape.DataMatrixFormat = DataTrix_Format;
				dataMatrixBarcodeShape.DataMatrixSize = DataMatrix_Size;
				dataMatrixBarcodeShape.FlipHorizontally = Is_Flip_Horizontally;
				dataMatrixBarcodeShape.FlipVertically = Is_Flip_Vertically;
				dataMatrixBarcodeShape.Height = Height * (float)ROK.esw(38287);
				dataMatrixBarcodeShape.InvertImage = Is_Invert;
				dataMatrixBarcodeShape.Location = new Point3D(Location[ROK.A(38291)] * (float)ROK.esw(38295), Location[ROK.A(38299)] * (float)ROK.esw(38303), Location[ROK.A(38307)] * (float)ROK.esw(38311));
				dataMatrixBarcodeShape.MarkingOrder = Marking_Order;
				dataMatrixBarcodeShape.QuietZone = Is_Enable_Quiet_Zone;
				// Added last, so an exception in any earlier step leaves the collection untouched.
				iShapeBase.Add((ScanShape)(object)dataMatrixBarcodeShape);
			}
			catch (Exception ex)
			{
				QPK.B(ex, (object)this, (object)iShapeBase, (object)dataMatrixBarcodeShape);
				throw;
			}
		}
	}
}
