/*
 * Holds the settings of one linear barcode mark and fills them from two sources: an archive stream
 * read by ReadEntity, and key/value string pairs passed to SaveProperties or
 * LoadShapeSpecificProperties. ReadEntity reads corner points, rotation and mirror flags, derives
 * Width, Location and HeightOfBoundingBox from the points, calls ReadPropertyList, sets Angle from
 * the rotation and then sizes the human-readable text margins from the measured text. The
 * key/value methods compare the key with strings from QOK.A and write the matching field. The
 * human-readable text object exists only after its enabling key arrives. Every property accessor
 * wraps its field access in the same log-and-rethrow handler.
 */
using Archive = WinMarkProConverter.Archive;
using System;
using System.Collections.Generic;
using System.Drawing;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
	/// <summary>
	/// Implements ICommand; ReadEntity passes the ICommand it receives on to ReadPropertyList.
	/// </summary>
	internal class BarcodeEntity : BaseMarkEntity, ICommand
	{
		/// <summary>
		/// Raw rotation read from the archive; Angle is set to its negation.
		/// </summary>
		private int rotation;

		/// <summary>
		/// Mirror flags are read from the archive as ints; m_bMirroredX and m_bMirroredY treat any
		/// nonzero value as true.
		/// </summary>
		private int mirroredX;

		private int mirroredY;

		/// <summary>
		/// Corner points read by ReadEntity with Y negated. The list is only appended to, so Width,
		/// Location and HeightOfBoundingBox are always taken from the first points read.
		/// </summary>
		private List<WelveVex.ScanDevice.Base.Point3D> points;

		/// <summary>
		/// Null until the enabling key is seen. While it is null, the font name and height keys are
		/// ignored and UpdateHumanReadableTextMargins returns without work.
		/// </summary>
		private WinMarkProConverter.Tools.HumanReadableTextInfo humanReadableText;

		/// <summary>
		/// Only Line_Gap is written here, by the line gap key.
		/// </summary>
		private RasterLayerMarker textSettings;

		private INamedBarcodeHatchPattern hatchPattern;

		/// <summary>
		/// Raw text position code from the key/value input; it selects the margin layout in
		/// UpdateHumanReadableTextMargins.
		/// </summary>
		private int textPosition;

		private LaserProperties laserProperties;

		private float angle;

		private bool isFlipHorizontally;

		private bool isFlipVertically;

		private List<float> location;

		private string text;

		private float height;

		private bool isInvert;

		private bool isEnableQuietZone;

		private WelveVex.ScanDevice.Base.MarkingOrder markingOrder;

		private float width;

		private float barcodeTextWhere;

		private float printRatio;

		private LinearBarcodeWMType barcodeStyle;

		private float heightOfBoundingBox;

		private int arrayRows;

		private int arrayColumns;

		private float columnSpacing;

		private float rowSpacing;

		private float arrayAngle;

		private bool markArray;

		private bool showArray;

		private int showArrayShape;

		private int markArrayShape;

		private int rasterScanDir;

		private int biDirectionalRaster;

		private float resolution;

		private float spotMarkingStyle;

		private float spotMarkDuration;

		/// <summary>
		/// Each accessor below follows this pattern. The field access sits in a try block; on an
		/// exception, the exception, this instance and, for setters, the value go to QPK.A or
		/// QPK.D, and throw; rethrows with the stack trace intact. Angle is set only by ReadEntity.
		/// </summary>
		public float Angle
		{
			get
			{
				try
				{
					return angle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					angle = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return isFlipHorizontally;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					isFlipHorizontally = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return isFlipVertically;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					isFlipVertically = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Publicly settable; DeepCopy gives the clone its own copy of this list. ReadEntity stores
		/// the X, Y and Z of one corner point, in that order.
		/// </summary>
		public List<float> Location
		{
			get
			{
				try
				{
					return location;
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
					location = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return text;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					text = value;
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
				try
				{
					return height;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					height = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return isInvert;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					isInvert = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return isEnableQuietZone;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					isEnableQuietZone = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public WelveVex.ScanDevice.Base.MarkingOrder Marking_Order
		{
			get
			{
				try
				{
					return markingOrder;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					markingOrder = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Read-only; the instance is created in the constructor and is not replaced anywhere here.
		/// </summary>
		public INamedBarcodeHatchPattern BarcodeHatchPattern
		{
			get
			{
				try
				{
					return hatchPattern;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public float Width
		{
			get
			{
				try
				{
					return width;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					width = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Set only by SaveProperties, from the same text position code that is stored in
		/// textPosition.
		/// </summary>
		public float BarcodeTextWhere
		{
			get
			{
				try
				{
					return barcodeTextWhere;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					barcodeTextWhere = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Set from a ratio code of 0, 1 or 2; any other code leaves the previous value in place.
		/// </summary>
		public float Print_Ratio
		{
			get
			{
				try
				{
					return printRatio;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					printRatio = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Null unless the enabling key has been received.
		/// </summary>
		public WinMarkProConverter.Tools.HumanReadableTextInfo Human_Readable_Text
		{
			get
			{
				try
				{
					return humanReadableText;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The parsed short is cast without a range check, so an undefined code yields an enum
		/// value with no name.
		/// </summary>
		public LinearBarcodeWMType BarcodeStyle
		{
			get
			{
				try
				{
					return barcodeStyle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					barcodeStyle = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Created in the constructor and passed to ReadPropertyList during ReadEntity.
		/// </summary>
		public LaserProperties Laser_Properties
		{
			get
			{
				try
				{
					return laserProperties;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Extent of the corner points along the axis not used for Width.
		/// </summary>
		public float HeightOfBoundingBox
		{
			get
			{
				try
				{
					return heightOfBoundingBox;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					heightOfBoundingBox = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Array layout settings are publicly settable and are filled only by
		/// LoadShapeSpecificProperties.
		/// </summary>
		public int ArrayRows
		{
			get
			{
				try
				{
					return arrayRows;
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
					arrayRows = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public int ArrayColumns
		{
			get
			{
				try
				{
					return arrayColumns;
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
					arrayColumns = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float ColumnSpacing
		{
			get
			{
				try
				{
					return columnSpacing;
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
					columnSpacing = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float RowSpacing
		{
			get
			{
				try
				{
					return rowSpacing;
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
					rowSpacing = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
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
					return arrayAngle;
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
					arrayAngle = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public bool MarkArray
		{
			get
			{
				try
				{
					return markArray;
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
					markArray = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public bool ShowArray
		{
			get
			{
				try
				{
					return showArray;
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
					showArray = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public int ShowArrayShape
		{
			get
			{
				try
				{
					return showArrayShape;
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
					showArrayShape = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public int MarkArrayShape
		{
			get
			{
				try
				{
					return markArrayShape;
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
					markArrayShape = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Raster and spot settings arrive only through LoadShapeSpecificProperties. Resolution,
		/// SpotMarkingStyle and SpotMarkDuration are parsed as integers before being stored as
		/// floats, so a value such as "1.5" fails to parse.
		/// </summary>
		public int RasterScanDir
		{
			get
			{
				try
				{
					return rasterScanDir;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					rasterScanDir = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public int BiDirectionalRaster
		{
			get
			{
				try
				{
					return biDirectionalRaster;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					biDirectionalRaster = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float Resolution
		{
			get
			{
				try
				{
					return resolution;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					resolution = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float SpotMarkingStyle
		{
			get
			{
				try
				{
					return spotMarkingStyle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					spotMarkingStyle = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public float SpotMarkDuration
		{
			get
			{
				try
				{
					return spotMarkDuration;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					spotMarkDuration = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		private int m_nRotation
		{
			get
			{
				try
				{
					return rotation;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Convert.ToBoolean on an int returns true for any nonzero value, so 2 or -1 both count as
		/// mirrored.
		/// </summary>
		private bool m_bMirroredX
		{
			get
			{
				try
				{
					return Convert.ToBoolean(mirroredX);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private bool m_bMirroredY
		{
			get
			{
				try
				{
					return Convert.ToBoolean(mirroredY);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Command identifier for this entity kind, recomputed from ROK.A on each read.
		/// </summary>
		public MagicNumber CommandType
		{
			get
			{
				try
				{
					return (MagicNumber)(uint)ROK.A(34823);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The constructor sets the flip, quiet-zone and invert defaults, which later reads may
		/// overwrite. The hatch pattern starts as an RasterLayerMarker instance distinct from textSettings.
		/// </summary>
		public BarcodeEntity()
		{
			// Each default is a ROK.A value compared with zero, so any nonzero value means true.
			Is_Flip_Horizontally = (ROK.A(35335) != 0);
			Is_Enable_Quiet_Zone = (ROK.A(35339) != 0);
			Is_Flip_Vertically = (ROK.A(35343) != 0);
			Is_Invert = (ROK.A(35347) != 0);
			points = new List<WelveVex.ScanDevice.Base.Point3D>();
			textSettings = new RasterLayerMarker();
			hatchPattern = new RasterLayerMarker();
			laserProperties = new LaserProperties();
		}

		/// <summary>
		/// Sets humanReadableText.Margins from the measured width of Text, the current Width and
		/// the text position code. It must run after Width and Text are set, as ReadEntity does.
		/// </summary>
		private void UpdateHumanReadableTextMargins()
		{
			// Declared before the try so the catch can pass them, with whatever values they
			// reached, to QPK.E.
			Font font = null;
			SizeF textSize = default(SizeF);
			int position = 0;
			try
			{
				if (humanReadableText == null)
				{
					return;
				}
				// The font size is the human-readable text height, which the height key stores
				// after scaling.
				font = new Font(humanReadableText.Font_Name, humanReadableText.Height);
				// The bitmap exists only to provide a Graphics object for MeasureString.
				Bitmap bitmap = new Bitmap(ROK.A(34827), ROK.A(34831));
				Graphics graphics = Graphics.FromImage((Image)bitmap);
				textSize = graphics.MeasureString(Text, font);
				position = textPosition;
				// Codes 0 and 1 put the slack in the second margin, code 3 puts it in the first,
				// and codes 2, 4, 5 and 6 use constant margins only. Any other code leaves Margins
				// unchanged. Example: Width 40 and a measured text width of 25 give a slack of 15.
				// Text wider than the barcode gives a negative slack.
				switch (position)
				{
				case 0:
				case 1:
					humanReadableText.Margins = new List<float>
					{
						ROK.esw(34835),
						Width - textSize.Width,
						ROK.esw(34839),
						ROK.esw(34843)
					};
					break;
				case 2:
				case 4:
				case 5:
				case 6:
					humanReadableText.Margins = new List<float>
					{
						ROK.esw(34859),
						ROK.esw(34863),
						ROK.esw(34867),
						ROK.esw(34871)
					};
					break;
				case 3:
					humanReadableText.Margins = new List<float>
					{
						Width - textSize.Width,
						ROK.esw(34847),
						ROK.esw(34851),
						ROK.esw(34855)
					};
					break;
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, font, textSize, position);
				throw;
			}
		}

		/// <summary>
		/// Applies one key/value pair. Keys that match no branch are ignored, and a value that
		/// fails to parse throws after logging.
		/// </summary>
		public void SaveProperties(string strProp, string strValue)
		{
			float lineGapHeight = 0f;
			uint hash = 0u;
			short ratioCode = 0;
			try
			{
				hash = OOK.A(strProp);
				if (strProp == QOK.A(180799))
				{
					Text = strValue;
				}
				else if (strProp == QOK.A(180890))
				{
					// A match creates a fresh object and discards any font name and height set
					// earlier, so font keys take effect only when they arrive after this key.
					// Other values leave any existing object in place.
					if (Convert.ToInt16(strValue) == ROK.A(34983))
					{
						humanReadableText = new WinMarkProConverter.Tools.HumanReadableTextInfo();
						humanReadableText.Is_Justify_Text = (ROK.A(34987) != 0);
						OnMessageReceived(QOK.A(181517));
					}
				}
				else if (strProp == QOK.A(180921))
				{
					BarcodeStyle = (LinearBarcodeWMType)Convert.ToInt16(strValue);
				}
				else if (strProp == QOK.A(180946))
				{
					Height = float.Parse(strValue);
				}
				else if (strProp == QOK.A(180973))
				{
					// The code is stored twice: textPosition drives the margin switch, while
					// BarcodeTextWhere exposes the code.
					textPosition = Convert.ToInt16(strValue);
					BarcodeTextWhere = Convert.ToInt16(strValue);
				}
				else if (strProp == QOK.A(181006))
				{
					ratioCode = Convert.ToInt16(strValue);
					switch (ratioCode)
					{
					case 0:
						Print_Ratio = ROK.esw(34991);
						break;
					case 1:
						Print_Ratio = ROK.esw(34995);
						break;
					case 2:
						Print_Ratio = ROK.esw(34999);
						break;
					}
				}
				else if (strProp == QOK.A(181043))
				{
					if (humanReadableText != null)
					{
						humanReadableText.Font_Name = strValue;
					}
				}
				else if (strProp == QOK.A(181074))
				{
					if (humanReadableText != null)
					{
						// The height value is scaled by a constant factor before it is used as the
						// font size.
						humanReadableText.Height = float.Parse(strValue) * ROK.esw(35003);
					}
				}
				else if (strProp == QOK.A(181105))
				{
					// The gap is derived in two steps: the input is divided by one constant, then
					// a constant is divided by that result times another constant, so the gap
					// shrinks as the input grows. A parsed zero makes the divisor zero, which in
					// float arithmetic gives an infinite or NaN gap rather than an exception.
					lineGapHeight = float.Parse(strValue) / ROK.esw(35007);
					textSettings.Line_Gap = ROK.esw(35011) / (lineGapHeight * ROK.esw(35015));
				}
				else if (strProp == QOK.A(181140))
				{
					// The value is parsed as a short first, so "0" gives false and any other
					// integer gives true. Text such as "true" throws a FormatException.
					Is_Invert = Convert.ToBoolean(Convert.ToInt16(strValue));
				}
			}
			catch (Exception ex)
			{
				// Any parse or conversion exception is passed to QPK.F with the key, the value and
				// the working locals, then rethrown.
				QPK.F(ex, this, strProp, strValue, lineGapHeight, hash, ratioCode);
				throw;
			}
		}

		/// <summary>
		/// Handles the same keys as SaveProperties, plus raster, resolution, array and spot keys.
		/// </summary>
		protected override void LoadShapeSpecificProperties(string strProp, string strValue)
		{
			float lineGapHeight = 0f;
			uint hash = 0u;
			short ratioCode = 0;
			try
			{
				hash = OOK.A(strProp);
				if (strProp == QOK.A(180799))
				{
					Text = strValue;
				}
				else if (strProp == QOK.A(180530))
				{
					RasterScanDir = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180491))
				{
					BiDirectionalRaster = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180470))
				{
					Resolution = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180890))
				{
					if (Convert.ToInt16(strValue) == ROK.A(35207))
					{
						humanReadableText = new WinMarkProConverter.Tools.HumanReadableTextInfo();
						humanReadableText.Is_Justify_Text = (ROK.A(35211) != 0);
						OnMessageReceived(QOK.A(181517));
					}
				}
				else if (strProp == QOK.A(180921))
				{
					BarcodeStyle = (LinearBarcodeWMType)Convert.ToInt16(strValue);
				}
				else if (strProp == QOK.A(180946))
				{
					Height = float.Parse(strValue);
				}
				else if (strProp == QOK.A(180973))
				{
					// Unlike SaveProperties, this branch leaves BarcodeTextWhere untouched.
					textPosition = Convert.ToInt16(strValue);
				}
				else if (strProp == QOK.A(181006))
				{
					ratioCode = Convert.ToInt16(strValue);
					switch (ratioCode)
					{
					case 0:
						Print_Ratio = ROK.esw(35215);
						break;
					case 1:
						Print_Ratio = ROK.esw(35219);
						break;
					case 2:
						Print_Ratio = ROK.esw(35223);
						break;
					}
				}
				else if (strProp == QOK.A(181043))
				{
					if (humanReadableText != null)
					{
						humanReadableText.Font_Name = strValue;
					}
				}
				else if (strProp == QOK.A(181074))
				{
					if (humanReadableText != null)
					{
						humanReadableText.Height = float.Parse(strValue) * ROK.esw(35227);
					}
				}
				else if (strProp == QOK.A(181105))
				{
					lineGapHeight = float.Parse(strValue) / ROK.esw(35231);
					textSettings.Line_Gap = ROK.esw(35235) / (lineGapHeight * ROK.esw(35239));
				}
				else if (strProp == QOK.A(181140))
				{
					Is_Invert = Convert.ToBoolean(Convert.ToInt16(strValue));
				}
				else if (strProp == QOK.A(180557))
				{
					ArrayRows = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180576))
				{
					ArrayColumns = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180601))
				{
					ColumnSpacing = float.Parse(strValue);
				}
				else if (strProp == QOK.A(180628))
				{
					RowSpacing = float.Parse(strValue);
				}
				else if (strProp == QOK.A(180687))
				{
					ArrayAngle = float.Parse(strValue);
				}
				else if (strProp == QOK.A(180649))
				{
					MarkArrayShape = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180668))
				{
					ShowArrayShape = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180708))
				{
					SpotMarkingStyle = int.Parse(strValue);
				}
				else if (strProp == QOK.A(180741))
				{
					SpotMarkDuration = int.Parse(strValue);
				}
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, strProp, strValue, lineGapHeight, hash, ratioCode);
				throw;
			}
		}

		/// <summary>
		/// Reads this entity from the archive in a fixed order: sub-version, point count, optional
		/// point block, property list. It then derives Angle and the text margins.
		/// </summary>
		public void ReadEntity(Archive ar, ICommand iC, ref GlobalLaserProperties commonProp)
		{
			// Declared before the try so the catch can log how far the read progressed.
			int subVersion = default(int);
			int pointCount = default(int);
			float x = default(float);
			float y = default(float);
			float z = default(float);
			int index = default(int);
			try
			{
				// The sub-version decides whether the point block is present and whether each
				// point carries a Z value.
				subVersion = ReadSubVersion(ar, (MagicNumber)(uint)ROK.A(35243));
				ar.Read(out pointCount);
				// Unsigned range test. Subtracting the lower bound and comparing as uint accepts
				// only lower <= subVersion <= lower + span, because values below the bound wrap to
				// huge numbers. For example, with a lower bound of 3 and a span of 2, 4 gives 1
				// and passes, while 2 wraps to 4294967295 and fails. Outside the range, no points,
				// rotation or mirror flags are read.
				if ((uint)(subVersion - ROK.A(35247)) <= (uint)ROK.A(35251))
				{
					for (index = ROK.A(35255); index < pointCount; index += ROK.A(35267))
					{
						// Z is reset on each pass, so points without a stored Z get the default
						// rather than the previous point's Z.
						z = ROK.esw(35259);
						ar.Read(out x);
						ar.Read(out y);
						if (subVersion >= ROK.A(35263))
						{
							ar.Read(out z);
						}
						// Y is negated, flipping the archive's Y axis.
						points.Add(new WelveVex.ScanDevice.Base.Point3D(x, 0f - y, z));
					}
					ar.Read(out rotation);
					ar.Read(out mirroredX);
					ar.Read(out mirroredY);
					// The rotation, divided by one constant and taken modulo another, picks the
					// axis. A remainder of 0 measures width along X and height along Y; otherwise
					// the two are swapped. Too few points make the indexing throw, and the
					// exception is logged and rethrown.
					if (rotation / ROK.A(35271) % ROK.A(35275) == 0)
					{
						Width = Math.Abs(points[ROK.A(35279)].X - points[ROK.A(35283)].X);
						Location = new List<float>
						{
							(float)points[ROK.A(35287)].X,
							(float)points[ROK.A(35291)].Y,
							(float)points[ROK.A(35295)].Z
						};
						HeightOfBoundingBox = Math.Abs(points[ROK.A(35299)].Y - points[ROK.A(35303)].Y);
					}
					else
					{
						Width = Math.Abs(points[ROK.A(35307)].Y - points[ROK.A(35311)].Y);
						Location = new List<float>
						{
							(float)points[ROK.A(35315)].X,
							(float)points[ROK.A(35319)].Y,
							(float)points[ROK.A(35323)].Z
						};
						HeightOfBoundingBox = Math.Abs(points[ROK.A(35327)].X - points[ROK.A(35331)].X);
					}
				}
				// laserProperties and the caller's commonProp, passed by reference, go to
				// ReadPropertyList after the point block.
				ReadPropertyList(ar, iC, laserProperties, ref commonProp);
				// A stored rotation of 90 becomes an Angle of -90. When the point block was
				// skipped, rotation keeps its previous value.
				Angle = (float)(-rotation);
				// Runs last, so the margins use the Width just derived together with the Text and
				// textPosition set before this point.
				UpdateHumanReadableTextMargins();
			}
			catch (Exception ex)
			{
				QPK.H(ex, this, ar, iC, commonProp, subVersion, pointCount, x, y, z, index);
				throw;
			}
		}

		/// <summary>
		/// MemberwiseClone copies fields shallowly. Only Location gets a new list; points,
		/// humanReadableText, textSettings, hatchPattern and laserProperties stay shared, so
		/// changes made through either instance show in both. A null Location stays null.
		/// </summary>
		public BarcodeEntity DeepCopy()
		{
			BarcodeEntity clone = null;
			try
			{
				clone = (BarcodeEntity)MemberwiseClone();
				if (Location != null)
				{
					clone.Location = new List<float>(Location);
				}
				return clone;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, clone);
				throw;
			}
		}
	}
}
