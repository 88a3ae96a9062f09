using System.IO;
using Ixtador.Framework.Native;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// Base class of the settings of a barcode shape. The settings generate the barcode data;
	/// the kinds of barcode override what they hold differently.
	/// </summary>
	public abstract class BarcodeSettings
	{
		private BarcodeType barcodeType;
		private BarcodeHatchPattern hatchPattern;
		private float height;
		private string text;
		private bool invertImage;
		private bool quietZone;
		private float quietZoneWidth;
		private float borderWidth;
		private MarkingOrder markingOrder;

		protected BarcodeSettings()
		{
			text = string.Empty;
			hatchPattern = new DotBarcodeHatchPattern();
		}

		public virtual BarcodeType BarcodeType
		{
			get { return barcodeType; }
			set { barcodeType = value; }
		}

		public virtual BarcodeHatchPattern HatchPattern
		{
			get { return hatchPattern; }
			set { hatchPattern = value; }
		}

		public virtual float Height
		{
			get { return height; }
			set { height = value; }
		}

		public virtual string Text
		{
			get { return text; }
			set { text = value; }
		}

		public virtual bool InvertImage
		{
			get { return invertImage; }
			set { invertImage = value; }
		}

		public virtual bool QuietZone
		{
			get { return quietZone; }
			set { quietZone = value; }
		}

		public virtual float QuietZoneWidth
		{
			get { return quietZoneWidth; }
			set { quietZoneWidth = value; }
		}

		public virtual float BorderWidth
		{
			get { return borderWidth; }
			set { borderWidth = value; }
		}

		public virtual MarkingOrder MarkingOrder
		{
			get { return markingOrder; }
			set { markingOrder = value; }
		}

		/// <summary>
		/// Gets or sets the drawing colour as 0xAARRGGBB.
		/// </summary>
		public int DrawingColor { get; set; }

		public BarcodeHatchStyle HatchStyle { get; set; }

		public int HatchDrawingMode { get; set; }

		public float HatchSpacing { get; set; }

		public float HatchWidth { get; set; }

		public BarcodeScanDirection LineDirection { get; set; }

		/// <summary>
		/// Gets or sets the colour of the readable text and the foreground as 0xAARRGGBB.
		/// </summary>
		public uint ForeColor { get; set; }

		public uint BackgroundColor { get; set; }

		public uint BarColor { get; set; }

		public uint ModuleColor { get; set; }

		public int Rotation { get; set; }

		public int SizingMode { get; set; }

		/// <summary>
		/// Generates the barcode data; errorIndex is -1 unless the generator reports an error.
		/// </summary>
		public virtual BarcodeData GetBarcodeData(out int errorIndex)
		{
			return BarcodeNativeMethods.GenerateBarcodeData(this, out errorIndex);
		}

		public virtual BarcodeSettings Clone()
		{
			BarcodeSettings clone = (BarcodeSettings)MemberwiseClone();
			clone.Copy(this);
			return clone;
		}

		/// <summary>
		/// Copies the settings held by this base class; the hatch pattern is cloned.
		/// </summary>
		public virtual void Copy(BarcodeSettings barcodeSettings)
		{
			barcodeType = barcodeSettings.barcodeType;
			hatchPattern = barcodeSettings.hatchPattern != null ? barcodeSettings.hatchPattern.Clone() : null;
			height = barcodeSettings.height;
			text = barcodeSettings.text;
			invertImage = barcodeSettings.invertImage;
			quietZone = barcodeSettings.quietZone;
			quietZoneWidth = barcodeSettings.quietZoneWidth;
			borderWidth = barcodeSettings.borderWidth;
			markingOrder = barcodeSettings.markingOrder;
			DrawingColor = barcodeSettings.DrawingColor;
			HatchStyle = barcodeSettings.HatchStyle;
			HatchDrawingMode = barcodeSettings.HatchDrawingMode;
			HatchSpacing = barcodeSettings.HatchSpacing;
			HatchWidth = barcodeSettings.HatchWidth;
			LineDirection = barcodeSettings.LineDirection;
			ForeColor = barcodeSettings.ForeColor;
			BackgroundColor = barcodeSettings.BackgroundColor;
			BarColor = barcodeSettings.BarColor;
			ModuleColor = barcodeSettings.ModuleColor;
			Rotation = barcodeSettings.Rotation;
			SizingMode = barcodeSettings.SizingMode;
		}

		/// <summary>
		/// Writes the settings held by this base class; Deserialize reads them in the same order.
		/// The hatch pattern is preceded by a presence flag and its type code.
		/// </summary>
		public virtual void Serialize(BinaryWriter writer, float serializeVersion)
		{
			writer.Write((short)barcodeType);
			writer.Write(text);
			writer.Write(height);
			writer.Write(invertImage);
			if (hatchPattern == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				writer.Write((short)hatchPattern.BarcodeHatchPatternType);
				hatchPattern.Serialize(writer, serializeVersion);
			}
			writer.Write(quietZone);
			writer.Write(quietZoneWidth);
			writer.Write(borderWidth);
			writer.Write((short)markingOrder);
			writer.Write(ForeColor);
			writer.Write(BackgroundColor);
			writer.Write(BarColor);
			writer.Write(ModuleColor);
			writer.Write(Rotation);
			writer.Write(SizingMode);
		}

		/// <summary>
		/// Reads what Serialize writes. A stored hatch pattern is read into a new pattern of the
		/// kind its type code names.
		/// </summary>
		public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			barcodeType = (BarcodeType)reader.ReadInt16();
			text = reader.ReadString();
			height = reader.ReadSingle();
			invertImage = reader.ReadBoolean();
			if (reader.ReadBoolean())
			{
				switch ((BarcodeHatchPatternType)reader.ReadInt16())
				{
					case BarcodeHatchPatternType.Dot: hatchPattern = new DotBarcodeHatchPattern(); break;
					case BarcodeHatchPatternType.Helix: hatchPattern = new HelixBarcodeHatchPattern(); break;
					case BarcodeHatchPatternType.Line: hatchPattern = new LineBarcodeHatchPattern(); break;
					case BarcodeHatchPatternType.Circle: hatchPattern = new CircleBarcodeHatchPattern(); break;
					case BarcodeHatchPatternType.DotCircle: hatchPattern = new DotCircleBarcodeHatchPattern(); break;
				}
				hatchPattern.Deserialize(reader, deserializeVersion);
			}
			quietZone = reader.ReadBoolean();
			quietZoneWidth = reader.ReadSingle();
			borderWidth = reader.ReadSingle();
			markingOrder = (MarkingOrder)reader.ReadInt16();
			ForeColor = reader.ReadUInt32();
			BackgroundColor = reader.ReadUInt32();
			BarColor = reader.ReadUInt32();
			ModuleColor = reader.ReadUInt32();
			Rotation = reader.ReadInt32();
			SizingMode = reader.ReadInt32();
		}
	}
}
