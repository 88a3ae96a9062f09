/*
 * Holds the settings for one QR code and produces its mark data by passing itself to
 * BarcodeNativeMethods.GenerateBarcodeData. Setters that can change the output set a shared
 * invalidated flag, and GetBarcodeData regenerates and caches the data and its error index only
 * when that flag or the hatch pattern's IsDirty is set. Width and GetBarcodeOutlineData both go
 * through the native generator. Clone and Copy build independent copies. Serialize and Deserialize
 * write and read the fields in one fixed order, with some fields only from given format versions
 * on.
 */
using System;
using System.IO;
using Ixtador.Framework.Native;

namespace Ixtador.Framework.Barcode
{
	/// <summary>
	/// The type is always QRCode; the quiet zone width and border width can be read but not set
	/// here.
	/// </summary>
	public class QRCodeSettings : BarcodeSettings
	{
		private BarcodeType barcodeType;

		private float height;

		/// <summary>
		/// Set by every setter that can change the output and by Copy; cleared only after
		/// GetBarcodeData regenerates.
		/// </summary>
		private bool invalidated;

		/// <summary>
		/// Cached result of the last native generation, returned unchanged while nothing is
		/// invalidated.
		/// </summary>
		private BarcodeData barcodeData;

		private string text;

		private BarcodeHatchPattern hatchPattern;

		private bool invertImage;

		private bool autoExpand;

		private bool quietZone;

		private float quietZoneWidth;

		private float borderWidth;

		private QRCodeSize qrCodeSize;

		private QRCodeErrorCorrectionLevel errorCorrectionLevel;

		private QRCodeEncodingMode encodingMode;

		private QRCodeMaskPattern maskingPattern;

		private MarkingOrder markingOrder;

		/// <summary>
		/// Error index reported by the last native generation, handed out again with the cached
		/// data.
		/// </summary>
		private int errorIndex;

		private BarcodeScanDirection hatchLineDirection;

		private BarcodeScanDirection hatchingDirection;

		public override BarcodeHatchPattern HatchPattern
		{
			get
			{
				return this.hatchPattern;
			}
			set
			{
				this.hatchPattern = value;
				this.invalidated = true;
			}
		}

		public override BarcodeType BarcodeType
		{
			get
			{
				return this.barcodeType;
			}
			set
			{
				// Only QRCode is accepted, so a settings object of this class can never report
				// another barcode type.
				if (value != BarcodeType.QRCode)
				{
					throw new ArgumentOutOfRangeException("value", "The value be QRCode.");
				}
				this.barcodeType = BarcodeType.QRCode;
			}
		}

		public override float Height
		{
			get
			{
				return this.height;
			}
			set
			{
				// An equal value returns early, so setting the same height does not force
				// regeneration.
				if (this.height == value)
				{
					return;
				}
				this.height = value;
				this.invalidated = true;
			}
		}

		/// <summary>
		/// Not stored: reading it may run the native generator through GetBarcodeData.
		/// </summary>
		public float Width
		{
			get
			{
				float single = 0f;
				BarcodeData barcodeDatum = this.GetBarcodeData(out int num);
				if (barcodeDatum == null || barcodeDatum.Length == 0)
				{
					single = this.height;
				}
				else
				{
					// Takes the largest element at odd indexes 1, 3, 5 and so on; for data [4, 3,
					// 9, 7] the result is 7. With no data, Width falls back to Height.
					for (int i = 1; i < barcodeDatum.Length; i += 2)
					{
						if (single < barcodeDatum[i])
						{
							single = barcodeDatum[i];
						}
					}
				}
				return single;
			}
		}

		public override string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				// Text is only compared and stored, so assigning the same string leaves the cache
				// valid.
				if (this.text != value)
				{
					this.text = value;
					this.invalidated = true;
				}
			}
		}

		public override bool InvertImage
		{
			get
			{
				return this.invertImage;
			}
			set
			{
				this.invertImage = value;
				this.invalidated = true;
			}
		}

		public bool AutoExpand
		{
			get
			{
				return this.autoExpand;
			}
			set
			{
				this.autoExpand = value;
				this.invalidated = true;
			}
		}

		public override bool QuietZone
		{
			get
			{
				return this.quietZone;
			}
			set
			{
				this.quietZone = value;
				this.invalidated = true;
			}
		}

		public override float QuietZoneWidth
		{
			get
			{
				return this.quietZoneWidth;
			}
			set
			{
				// The getter only returns the field, which Deserialize alone fills.
				throw new NotSupportedException("No quiet zone width available for QR Codes.");
			}
		}

		public override float BorderWidth
		{
			get
			{
				return this.borderWidth;
			}
			set
			{
				throw new NotSupportedException("No border with available for QR Codes.");
			}
		}

		public QRCodeSize QRCodeSize
		{
			get
			{
				return this.qrCodeSize;
			}
			set
			{
				if (this.qrCodeSize == value)
				{
					return;
				}
				this.qrCodeSize = value;
				this.invalidated = true;
			}
		}

		public QRCodeErrorCorrectionLevel ErrorCorrectionLevel
		{
			get
			{
				return this.errorCorrectionLevel;
			}
			set
			{
				if (this.errorCorrectionLevel == value)
				{
					return;
				}
				this.errorCorrectionLevel = value;
				this.invalidated = true;
			}
		}

		public QRCodeEncodingMode EncodingMode
		{
			get
			{
				return this.encodingMode;
			}
			set
			{
				if (this.encodingMode == value)
				{
					return;
				}
				this.encodingMode = value;
				this.invalidated = true;
			}
		}

		public QRCodeMaskPattern MaskPattern
		{
			get
			{
				return this.maskingPattern;
			}
			set
			{
				if (this.maskingPattern == value)
				{
					return;
				}
				this.maskingPattern = value;
				this.invalidated = true;
			}
		}

		public override MarkingOrder MarkingOrder
		{
			get
			{
				return this.markingOrder;
			}
			set
			{
				this.markingOrder = value;
				this.invalidated = true;
			}
		}

		public BarcodeScanDirection HatchLineDirection
		{
			get
			{
				return this.hatchLineDirection;
			}
			set
			{
				this.hatchLineDirection = value;
				this.invalidated = true;
			}
		}

		public BarcodeScanDirection HatchingDirection
		{
			get
			{
				return this.hatchingDirection;
			}
			set
			{
				this.hatchingDirection = value;
				this.invalidated = true;
			}
		}

		/// <summary>
		/// Gets the version number of the size (QRCodeSize.Version02 is 2), as the generator takes it.
		/// </summary>
		public int Version
		{
			// Version, ECCMode and EncodeMode expose the enums as the plain integers the native
			// generator reads.
			get { return (int)this.qrCodeSize; }
		}

		public int ECCMode
		{
			get { return (int)this.errorCorrectionLevel; }
		}

		public int EncodeMode
		{
			get { return (int)this.encodingMode; }
		}

		public int EncodeModeKanaKanji { get; set; }

		public int KanjiSubMode { get; set; }

		public int CharacterSet { get; set; }

		public int ModuleDataRowCnt { get; set; }

		public int ModuleDataColCnt { get; set; }

		public QRCodeSettings()
		{
			this.barcodeType = BarcodeType.QRCode;
			// Other fields keep their defaults: zero enum values, false flags and no hatch
			// pattern.
			this.height = 20f;
			this.qrCodeSize = QRCodeSize.Version02;
		}

		public override BarcodeData GetBarcodeData(out int errorIndex)
		{
			// Both triggers are checked because hatch pattern changes mark the pattern itself
			// dirty and do not set invalidated.
			if (this.invalidated || this.hatchPattern.IsDirty)
			{
				this.barcodeData = BarcodeNativeMethods.GenerateBarcodeData(this, out this.errorIndex);
				this.invalidated = false;
				// Both flags are reset so the next call returns the cached data without another
				// native call.
				this.hatchPattern.IsDirty = false;
			}
			errorIndex = this.errorIndex;
			return this.barcodeData;
		}

		/// <summary>
		/// Always calls the native generator and does not check or clear the invalidated flag.
		/// </summary>
		public BarcodeData GetBarcodeOutlineData(out int errorIndex)
		{
			BarcodeSettings barcodeSettings = this;
			// For Shaded marking the generator gets a clone set to FrontToBack, so this object's
			// own marking order stays Shaded.
			if (this.MarkingOrder == MarkingOrder.Shaded)
			{
				barcodeSettings = this.Clone();
				barcodeSettings.MarkingOrder = MarkingOrder.FrontToBack;
			}
			// The result replaces the cached data and error index that GetBarcodeData hands out
			// while nothing is invalidated.
			this.barcodeData = BarcodeNativeMethods.GenerateBarcodeData(barcodeSettings, out this.errorIndex);
			errorIndex = this.errorIndex;
			return this.barcodeData;
		}

		public override BarcodeSettings Clone()
		{
			// Copy fills the new object, so the clone gets its own hatch pattern instance.
			QRCodeSettings qRCodeSetting = new QRCodeSettings();
			qRCodeSetting.Copy(this);
			return qRCodeSetting;
		}

		public override void Copy(BarcodeSettings barcodeSettings)
		{
			QRCodeSettings qRCodeSetting = barcodeSettings as QRCodeSettings;
			base.DrawingColor = qRCodeSetting.DrawingColor;
			// Goes through the property, so a source with another barcode type makes the copy
			// throw.
			this.BarcodeType = qRCodeSetting.BarcodeType;
			this.height = qRCodeSetting.height;
			// The hatch pattern is cloned rather than shared, so later edits to one object's
			// pattern do not reach the other.
			this.hatchPattern = qRCodeSetting.hatchPattern.Clone();
			this.qrCodeSize = qRCodeSetting.qrCodeSize;
			this.InvertImage = qRCodeSetting.invertImage;
			this.autoExpand = qRCodeSetting.autoExpand;
			base.HatchStyle = qRCodeSetting.HatchStyle;
			base.HatchDrawingMode = qRCodeSetting.HatchDrawingMode;
			base.HatchSpacing = qRCodeSetting.HatchSpacing;
			base.HatchWidth = qRCodeSetting.HatchWidth;
			base.LineDirection = qRCodeSetting.LineDirection;
			this.markingOrder = qRCodeSetting.markingOrder;
			this.hatchingDirection = qRCodeSetting.hatchingDirection;
			this.hatchLineDirection = qRCodeSetting.hatchLineDirection;
			// Set last so the copy regenerates its own data on the next GetBarcodeData call.
			this.invalidated = true;
		}

		public override void Serialize(BinaryWriter writer, float serializeVersion)
		{
			// The order and widths written here (short, int, single, bool) must match Deserialize
			// field for field.
			writer.Write((short)this.BarcodeType);
			writer.Write(this.text);
			writer.Write(this.height);
			writer.Write(this.invertImage);
			writer.Write(this.autoExpand);
			// A presence flag comes before the pattern; when it is set, the pattern's type tag
			// comes next so Deserialize can create the right class.
			if (this.hatchPattern == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				writer.Write((short)this.hatchPattern.BarcodeHatchPatternType);
				this.hatchPattern.Serialize(writer, serializeVersion);
			}
			writer.Write(this.quietZone);
			writer.Write(this.quietZoneWidth);
			writer.Write(this.borderWidth);
			writer.Write((int)this.qrCodeSize);
			writer.Write((int)this.errorCorrectionLevel);
			writer.Write((int)this.encodingMode);
			writer.Write((int)this.maskingPattern);
			writer.Write((short)this.markingOrder);
			// The two direction values are written only from format 3.7 on; Deserialize reads them
			// under the same check.
			if (serializeVersion >= 3.7f)
			{
				writer.Write((short)this.hatchingDirection);
				writer.Write((short)this.hatchLineDirection);
			}
		}

		public override void Deserialize(BinaryReader reader, float deserializeVersion)
		{
			this.barcodeType = (BarcodeType)reader.ReadInt16();
			this.text = reader.ReadString();
			this.height = reader.ReadSingle();
			this.invertImage = reader.ReadBoolean();
			this.autoExpand = reader.ReadBoolean();
			if (reader.ReadBoolean())
			{
				// The type tag picks which pattern class to create before that pattern reads its
				// own fields.
				switch ((BarcodeHatchPatternType)reader.ReadInt16())
				{
					case BarcodeHatchPatternType.Dot:
					{
						this.hatchPattern = new DotBarcodeHatchPattern();
						break;
					}
					case BarcodeHatchPatternType.Helix:
					{
						this.hatchPattern = new HelixBarcodeHatchPattern();
						break;
					}
					case BarcodeHatchPatternType.Line:
					{
						this.hatchPattern = new LineBarcodeHatchPattern();
						break;
					}
				}
				this.hatchPattern.Deserialize(reader, deserializeVersion);
			}
			else
			{
				this.hatchPattern = null;
			}
			this.quietZone = reader.ReadBoolean();
			this.quietZoneWidth = reader.ReadSingle();
			this.borderWidth = reader.ReadSingle();
			this.qrCodeSize = (QRCodeSize)reader.ReadInt32();
			this.errorCorrectionLevel = (QRCodeErrorCorrectionLevel)reader.ReadInt32();
			this.encodingMode = (QRCodeEncodingMode)reader.ReadInt32();
			this.maskingPattern = (QRCodeMaskPattern)reader.ReadInt32();
			// Marking order is read only from format 1.3 on; older data leaves the current value
			// in place.
			if (deserializeVersion >= 1.3f)
			{
				this.markingOrder = (MarkingOrder)reader.ReadInt16();
			}
			if (deserializeVersion >= 3.7f)
			{
				this.hatchingDirection = (BarcodeScanDirection)reader.ReadInt16();
				this.hatchLineDirection = (BarcodeScanDirection)reader.ReadInt16();
			}
		}
	}
}
