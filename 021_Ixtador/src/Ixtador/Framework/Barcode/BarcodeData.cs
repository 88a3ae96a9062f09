namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The geometry of a generated barcode: the module rectangles and the rectangles of the
	/// readable text, each as a flat list of floats, and the size of the barcode.
	/// </summary>
	public class BarcodeData
	{
		private float[] moduleRectFloats;

		public BarcodeData()
		{
			moduleRectFloats = new float[0];
		}

		public float BarcodeWidth { get; set; }

		public float BarcodeHeight { get; set; }

		public float[] ModuleRectFloats
		{
			get
			{
				return moduleRectFloats;
			}
			set
			{
				moduleRectFloats = value ?? new float[0];
			}
		}

		public float[] ReadableTextRectFloats { get; set; }

		/// <summary>
		/// The filled modules of the barcode: the module rectangles' floats.
		/// </summary>
		public float[] FilledData
		{
			get { return ModuleRectFloats; }
		}

		/// <summary>
		/// Gets the number of floats of the module rectangles.
		/// </summary>
		public int Length
		{
			get
			{
				return moduleRectFloats.Length;
			}
		}

		/// <summary>
		/// Gets a float of the module rectangles.
		/// </summary>
		public float this[int index]
		{
			get
			{
				return moduleRectFloats[index];
			}
		}

		#region members the barcode manipulator uses

		/// <summary>
		/// The symbology, the bar outlines and the module width the manipulator reads: values
		/// held for it (the generator sets none of them); the module rectangles are the data's.
		/// </summary>
		public BarcodeType BarcodeType { get; set; }

		public float[] BarWidths { get; set; }

		public float RectWidth { get; set; }

		public float[] BarWidthArray() { return BarWidths; }

		public float[] HeightArray() { return ModuleRectFloats; }

		public float GetRectWidth() { return RectWidth; }

		/// <summary>
		/// The outline of the barcode as flat x, y pairs, for the scan device API's width.
		/// </summary>
		public float[] OutlineData { get; set; }

		/// <summary>
		/// The kind of the filled modules and, for round ones, their radius, as the barcode
		/// dialog's preview draws them.
		/// </summary>
		public BarcodeFilledDataType FilledDataType { get; set; }

		public float CellRadius { get; set; }

		#endregion
	}
}
