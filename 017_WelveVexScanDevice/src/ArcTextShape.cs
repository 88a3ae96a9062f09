namespace WelveVex.ScanDevice
{
	using System;
	using Ixtador.Framework;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Drawing.Drawing2D;

	using WelveVex.ScanDevice.Base;

	/// <summary>
	/// Represents a text that is placed along the arc.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ArcTextShape : ScanShape
	{
		/// <summary>
		/// Variable to hold the list of characters of arc text
		/// </summary>
		private List<Character> characters;

		/// <summary>
		/// Variable to hold the list of hatch patterns defined for arc text
		/// </summary>
		private List<HatchPattern> hatchPatternList;

		/// <summary>
		/// Variable to hold matrix for the translation for the arc text
		/// </summary>
		private Matrix transformationMatrix;

		/// <summary>
		/// Variable to hold the value of reverse flag of arc text
		/// </summary>
		private bool reverse;

		/// <summary>
		/// Gets the type of a shape.
		/// </summary>
		public override ScanShapeType ShapeType
		{
			// ArcTextShape keeps its own character and hatch lists. Callers add to them through
			// the Add methods, and CopyShape deep-copies them.
			get
			{
				return ScanShapeType.ArcText;
			}
		}

		/// <summary>
		/// Gets or sets thealignment of the text (along the arc).
		/// </summary>
		[SmapiCppIncludedAttribute]
		public ArcTextAlign Align { get; set; }

		/// <summary>
		/// Gets or sets the center position of the arc defining the 
		/// location of arc text.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public Point3D Center { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the arc is defined CW or CCW
		/// </summary>
		[SmapiCppIncludedAttribute]
		public Boolean Clockwise { get; set; }

		/// <summary>
		/// Gets or sets the marking duration a dot (in microseconds). 
		/// This is the length of time that a dot mark will be plotted on the work surface.
		/// Default is 500,000 usec (0.5 sec)
		/// </summary>
		[SmapiCppIncludedAttribute]
		public Int32 DotDurationInMicroseconds { get; set; }

		/// <summary>
		/// Gets or sets the italic angle in degrees (applies to all 
		/// characters in the text shape, not each character in 
		/// the shape.) 
		/// Expected to be a small positive number. 
		/// Italic angle is the amount that the characters are slanted, 
		/// like for italic text
		/// </summary>
		public float ItalicAngle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating true to use kerning pairs or 
		/// false to use simple character gap
		/// </summary>
		public Boolean Kerning { get; set; }

		/// <summary>
		/// Gets or sets the mathematical radius of the arc defining the 
		/// location of arc text.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float Radius { get; set; }

		/// <summary>
		/// Gets or sets the amount to expand or contract a character's 
		/// width relative to its neutral width. Typical is 1.0
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float ScaleX { get; set; }

		/// <summary>
		/// Gets or sets the amount to expand or contract a character's height.
		/// </summary>
		public float ScaleY { get; set; }

		/// <summary>
		/// Gets or sets the start angle (in radians) for the first glyph which 
		/// will be tangent to the start point of the arc.
		/// This angle is measured in a positive sense from the 0 radian line which is
		/// horizontal to the right of the center. 
		/// If the cluster of glyphs overhangs the arc end point, no error 
		/// shall be issued. When the baseline side of the text is rotated down to
		/// the next line it will begin at the first glyph of the text.
		/// </summary>
		[SmapiCppIncludedAttribute]
		public float StartAngle { get; set; }

		/// <summary>
		/// Gets the characters of this ArcText object. This is a read-only.
		/// </summary>
		[ComVisible(false)]
		public IList<Character> Characters
		{
			get { return this.characters; }
		}

		/// <summary>
		/// Gets the hatch patterns of this ArcText object. This is a read-only.
		/// </summary>
		[ComVisible(false)]
		public IEnumerable<HatchPattern> HatchPatternList
		{
			get { return this.hatchPatternList; }
		}

		/// <summary>
		///  Gets or sets the matrix for the translation for the arc text. 
		/// </summary>
		[SmapiCppIncludedAttribute]
		public Matrix TransformationMatrix
		{
			get
			{
				return this.transformationMatrix;
			}

			set
			{
				// Only invertible matrices are accepted, so any later inversion of this transform
				// can rely on one existing. Passing null throws NullReferenceException here, not
				// ArgumentException.
				if (value.IsInvertible)
				{
					this.transformationMatrix = value;
				}
				else
				{
					throw new ArgumentException("The given matrix is not invertible.", "TransformationMatrix");
				}
			}
		}

		/// <summary>
		/// Gets or sets a boolean value indicating if the characters of the arc text are flipped or not.
		/// </summary>
		public Boolean Reverse
		{
			get
			{
				return this.reverse;
			}

			set
			{
				this.reverse = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the ArcTextShape class.
		/// </summary>
		public ArcTextShape()
		{
			this.Center = new Point3D();
			this.Radius = 1.0f;
			this.characters = new List<Character>();
			this.hatchPatternList = new List<HatchPattern>();
			this.DotDurationInMicroseconds = 500000;
			this.ScaleX = 1.0f;
			this.ScaleY = 1.0f;
			// A new Matrix is the identity, which is invertible, so this passes the setter's
			// check.
			this.TransformationMatrix = new Matrix();
			this.Kerning = true;
			((IScanShape)this).ShapeName = "Arc Text";
			this.reverse = false;
		}

		/// <summary>
		/// Returns a deep copy clone of this shape object including all properties and shape attributes.
		/// </summary>
		/// <returns>Clone of this shape object.</returns>
		[SmapiCppIncludedAttribute]
		public override ScanShape Clone()
		{
			ArcTextShape arcText = new ArcTextShape();
			arcText.Copy(this);
			return arcText;
		}

		/// <summary>
		/// Copy the properties of the object of type ScanShape to the object.
		/// </summary>
		/// <param name="sourceShape">ScanShape object</param>
		[SmapiCppIncludedAttribute]
		protected override void CopyShape(ScanShape sourceShape)
		{
			// The cast throws InvalidCastException if the source is a different shape type.
			ArcTextShape arcText = (ArcTextShape)sourceShape;
			this.Center.Copy(
					arcText.Center.X,
					arcText.Center.Y,
					arcText.Center.Z);
			this.Radius = arcText.Radius;
			this.Clockwise = arcText.Clockwise;
			this.StartAngle = arcText.StartAngle;
			this.Align = arcText.Align;
			this.DotDurationInMicroseconds = arcText.DotDurationInMicroseconds;
			this.ItalicAngle = arcText.ItalicAngle;
			this.ScaleX = arcText.ScaleX;
			this.ScaleY = arcText.ScaleY;
			this.Kerning = arcText.Kerning;
			// The matrix is cloned so that the copy and the source do not share a mutable Matrix
			// instance.
			this.TransformationMatrix = arcText.TransformationMatrix.Clone();
			this.reverse = arcText.reverse;

			// Patterns and characters are appended, not replaced. This yields an exact copy only
			// when the target lists start empty, as they do in Clone.
			foreach (var originalPattern in arcText.HatchPatternList)
			{
				var clonePattern = originalPattern.Clone();
				this.hatchPatternList.Add(clonePattern);
			}

			foreach (var originalCharacter in arcText.Characters)
			{
				Character newCharacter = new Character();
				// Each character is copied into a fresh instance, so later edits to the source
				// characters do not affect this shape.
				newCharacter.Copy(originalCharacter);
				this.characters.Add(newCharacter);
			}
		}

		/// <summary>
		/// Adds to the HatchPatternList
		/// This allows the user to disregard the 'userOrder' and add a HatchPatternLine without
		///		declaring one.
		/// </summary>
		/// <param name="borderGap">The distance between the border tangent segment endpoint and the hatch line</param>
		/// <param name="borderGapDirection">The direction of border gap. Inverted means negative.</param>
		/// <param name="lineGap">The distance between the adjacent lines</param>
		/// <param name="lineAngle">The angle between the lines and X axis.</param>
		/// <param name="baseX">The X value that passes by the center of hatching line</param>
		/// <param name="baseY">The Y value that passes by the center of hatching line</param>
		/// <param name="hatchStyle">The pattern of spaces within the hatching</param>
		/// <param name="withOffset">Whether to add an offset to hatching line</param>
		/// <param name="algorithm">The algorithm to be used for plotting the shapes .</param>
		/// <param name="cornerStyle">The corner style for plotting the shapes.</param>
		[SmapiCppIncludedAttribute]
		public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap,
			float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, Boolean withOffset, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
		{
			// Each call appends a new pattern at the end of the list. Patterns are kept in the
			// order they were added.
			HatchPatternLine hatchPatternLine = new HatchPatternLine();

			hatchPatternLine.BorderGap = borderGap;
			hatchPatternLine.BorderGapDirection = borderGapDirection;
			hatchPatternLine.Spacing = lineGap;
			hatchPatternLine.Angle = lineAngle;
			hatchPatternLine.BaseX = baseX;
			hatchPatternLine.BaseY = baseY;
			hatchPatternLine.LineStyle = hatchStyle;
			hatchPatternLine.WithOffset = withOffset;
			hatchPatternLine.OffsetAlgorithm = algorithm;
			hatchPatternLine.CornerStyle = cornerStyle;

			//Add to the list (the HatchPatternLine is a HatchPattern at this point, so we can use it here).
			hatchPatternList.Add(hatchPatternLine);
		}

		/// <summary>
		/// Adds to the HatchPatternList.
		/// This allows the user to disregard the 'userOrder' and add a HatchPatternOffset.
		/// </summary>
		/// <param name="offsetGap">The distance between each offset's vertices.</param>
		/// <param name="style">The fill style.</param>
		/// <param name="algorithm">The algorithm to be used for plotting the shapes .</param>
		/// <param name="cornerStyle">The corner style for plotting the shapes.</param>
		[SmapiCppIncludedAttribute]
		public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
		{
			HatchPatternOffset hatchPatternOffset = new HatchPatternOffset();

			hatchPatternOffset.OffsetGap = offsetGap;
			hatchPatternOffset.OffsetStyle = style;
			hatchPatternOffset.OffsetAlgorithm = algorithm;
			hatchPatternOffset.CornerStyle = cornerStyle;

			//Add to the list (the HatchPatternOffset is a HatchPattern at this point, so we can use it here).
			hatchPatternList.Add(hatchPatternOffset);
		}

		/// <summary>
		/// Adds to the HatchPatternList
		/// This allows the user to disregard the 'userOrder' and add a HatchPatternOffsetInOut.
		/// </summary>
		/// <param name="insideOffsetGap">The distance between each offset's vertices.</param>
		/// <param name="insideOffsetCount">The number of inside offset layers.</param>
		/// <param name="outsideOffsetGap">The distance between each offset's vertices.</param>
		/// <param name="outsideOffsetCount">The number of outside offset layers.</param>
		/// <param name="algorithm">The algorithm to be used for plotting the shapes .</param>
		/// <param name="cornerStyle">The corner style for plotting the shapes.</param>
		[SmapiCppIncludedAttribute]
		public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount,
			float outsideOffsetGap, int outsideOffsetCount, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
		{
			HatchPatternOffsetInOut hatchPatternOffsetInOut = new HatchPatternOffsetInOut();

			hatchPatternOffsetInOut.InsideOffsetGap = insideOffsetGap;
			hatchPatternOffsetInOut.InsideOffsetCount = insideOffsetCount;
			hatchPatternOffsetInOut.OutsideOffsetGap = outsideOffsetGap;
			hatchPatternOffsetInOut.OutsideOffsetCount = outsideOffsetCount;
			hatchPatternOffsetInOut.OffsetAlgorithm = algorithm;
			hatchPatternOffsetInOut.CornerStyle = cornerStyle;

			//Add to the list (the HatchPatternOffsetInOut is a HatchPattern at this point, so we can use it here).
			hatchPatternList.Add(hatchPatternOffsetInOut);
		}

		/// <summary>
		/// Adds to the HatchPatternList.
		/// This allows the user to disregard the 'userOrder' and add a HatchPatternHelix.
		/// </summary>
		/// <param name="helixGap">The distance between each helix's vertices.</param>
		/// <param name="style">The fill style.</param>
		/// <param name="algorithm">The algorithm to be used for plotting the helix offset .</param>
		/// <param name="cornerStyle">The corner style for plotting the helix offset.</param>
		[SmapiCppIncludedAttribute]
		public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
		{
			HatchPatternHelix hatchPatternHelix = new HatchPatternHelix();

			hatchPatternHelix.HelixGap = helixGap;
			hatchPatternHelix.HelixStyle = style;
			hatchPatternHelix.OffsetAlgorithm = algorithm;
			hatchPatternHelix.CornerStyle = cornerStyle;

			//Add to the list (the HatchPatternHelix is a HatchPattern at this point, so we can use it here).
			hatchPatternList.Add(hatchPatternHelix);
		}

		/// <summary>
		/// Clears list of hatch patterns.
		/// </summary>
		public void ClearHatchPatterns()
		{
			// Removes only the hatch patterns; the characters stay as they are.
			hatchPatternList.Clear();
		}

		/// <summary>
		/// Adds HatchPattern to HatchPatternList.
		/// This allows the user to disregard the 'userOrder' and add a HatchPattern.
		/// </summary>
		/// <param name="hatchPattern">List of HatchPattern.</param>
		public void AddHatchPattern(HatchPattern hatchPattern)
		{
			// The pattern is stored by reference, not copied, and no null check is made.
			hatchPatternList.Add(hatchPattern);
		}

		/// <summary>
		/// Adds given text to arc text using line font.
		/// </summary>
		/// <param name="text">The text to add to the arc text.</param>
		/// <param name="fontName">The name of the font.</param>
		/// <param name="fontStyle">The one value of Drawing.FontStyle enumerator value.</param>
		/// <param name="height">The height of the characters.</param>
		/// <param name="gap">The gap between the characters.</param>
		public void AddText(String text, String fontName, Int32 fontStyle, float height, float gap)
		{
			// The integer is cast straight to FontStyle with no range check, for callers that
			// cannot pass the enum.
			AddText(text, fontName, (System.Drawing.FontStyle)fontStyle, height, gap);
		}

		/// <summary>
		/// Adds given text to arc text using line font.
		/// </summary>
		/// <param name="text">The text to add to the arc text.</param>
		/// <param name="fontName">The name of the font.</param>
		/// <param name="fontStyle">The one value of Drawing.FontStyle enumerator value.</param>
		/// <param name="height">The height of the characters.</param>
		/// <param name="gap">The gap between the characters.</param>
        [ComVisible(false)]
        public void AddText(String text, String fontName, System.Drawing.FontStyle fontStyle, float height, float gap)
		{
			//Validate input font name
			String checkedFontName = fontName;
			// The font name may be rewritten by the check, and the rewritten name is the one
			// stored. The characters are added only when the check returns true.
			if (ScanDeviceSupportiveFunctions.CheckFontIsValidAndThrowException(fontName, ref checkedFontName))
			{
				// Only these exact single values are rejected. A combined flag value such as Bold
				// together with Underline is not equal to either, so it passes this check.
				if (fontStyle == System.Drawing.FontStyle.Strikeout || fontStyle == System.Drawing.FontStyle.Underline)
				{
					throw new ArgumentException("Strikeout and Underline font styles are not supported", "fontStyle");
				}

				//Set character attributes
				Character characterTemplate = new Character();
				characterTemplate.FontName = checkedFontName;
				characterTemplate.FontStyle = fontStyle;
				characterTemplate.Height = height;
				characterTemplate.CharacterGap = gap;

				// The text is read one UTF-16 unit at a time, so a surrogate pair becomes two
				// characters. A null text throws here; an empty text adds nothing.
				for (int indexer = 0; indexer < text.Length; indexer++)
				{
					// Each character is a separate clone of the template, so changing one
					// character's attributes does not change the others.
					Character character = characterTemplate.Clone();
					character.CharacterUnicode = text[indexer];
					characters.Add(character);
				}
			}
		}

	}

	/// <summary>
	/// Class to hold common properties that define a plot operation for a barcode hatch pattern.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public abstract class BarcodeHatchPattern
	{
		/// <summary>
		/// Specifies the type of BarcodeHatchPattern represented.
		/// </summary>
		public abstract BarcodeHatchPatternType BarcodeHatchPatternType { get; }

		/// <summary>
		/// This method serializes the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		[SmapiCppIgnoredAttribute]
		public abstract void Serialize(System.IO.BinaryWriter writer);

		/// <summary>
		/// This method deserializes the class content from the binary file.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		[SmapiCppIgnoredAttribute]
		public abstract void Deserialize(System.IO.BinaryReader reader, float deserializeVersion);

		/// <summary>
		/// This method duplicates the BarcodeHatchPattern.
		/// </summary>
		/// <returns>BarcodeHatchPattern object it's cloning.</returns>
		[SmapiCppIgnoredAttribute]
		public abstract BarcodeHatchPattern Clone();

		/// <summary>
		/// Method to create a new instance of LineBarcodeHatchPattern class.
		/// </summary>
		/// <param name="lineSpace">The space between the lines in hatching</param>
		/// <param name="vertical">The direction of the lines, vertical or horizontal</param>
		/// <param name="serpentine">The direction of the fill, unidirectional or serpentine</param>
		/// <returns>BarcodeHatchPattern object</returns>
		[SmapiCppIncludedAttribute]
		public static BarcodeHatchPattern CreateLineHatchPattern(float lineSpace, Boolean vertical, Boolean serpentine)
		{
			// MergeCells is left at the constructor's default of false.
			return new LineBarcodeHatchPattern { LineSpace = lineSpace, Serpentine = serpentine, Vertical = vertical };
		}

		/// <summary>
		/// Method to create a new instance of LineBarcodeHatchPattern class.
		/// </summary>
		/// <param name="lineSpace">The space between the lines in hatching</param>
		/// <param name="vertical">The direction of the lines, vertical or horizontal</param>
		/// <param name="serpentine">The direction of the fill, unidirectional or serpentine</param>
		/// <param name="mergeCells">Whether Cells to be merged horizontally or not</param>
		/// <returns>BarcodeHatchPattern object</returns>
		public static BarcodeHatchPattern CreateLineHatchPattern(float lineSpace, Boolean vertical, Boolean serpentine, Boolean mergeCells)
		{
			return new LineBarcodeHatchPattern { LineSpace = lineSpace, Serpentine = serpentine, Vertical = vertical, MergeCells = mergeCells };
		}

		/// <summary>
		/// Method to create a new instance of HelixBarcodeHatchPattern class.
		/// </summary>
		/// <param name="lineSpace">The space between the lines in hatching</param>
		/// <returns>BarcodeHatchPattern object</returns>
		[SmapiCppIncludedAttribute]
		public static BarcodeHatchPattern CreateHelixHatchPattern(float lineSpace)
		{
			return new HelixBarcodeHatchPattern { LineSpace = lineSpace };
		}

		/// <summary>
		/// Method to create a new instance of DotBarcodeHatchPattern class.
		/// </summary>
		/// <param name="dotDuration">The duration value in usec</param>
		/// <returns>BarcodeHatchPattern object</returns>
		[SmapiCppIncludedAttribute]
		public static BarcodeHatchPattern CreateDotHatchPattern(int dotDuration)
		{
			return new DotBarcodeHatchPattern { DotDuration = dotDuration };
		}

		/// <summary>
		/// Method to create a new instance of CircleBarcodeHatchPattern class.
		/// </summary>
		/// <param name="circleRadius">The radius of the circles</param>
		/// <returns>BarcodeHatchPattern object</returns>
		[SmapiCppIncludedAttribute]
		public static BarcodeHatchPattern CreateCircleHatchPattern(float circleRadius)
		{
			return new CircleBarcodeHatchPattern { CircleRadius = circleRadius };
		}

		/// <summary>
		/// Method to create a new instance of DotCircleBarcodeHatchPattern class.
		/// </summary>
		/// <param name="circleRadius">The radius of the circles</param>
		/// <param name="dotsPerCircle">The number of dots used to mark each circle</param>
		/// <param name="dotDuration">The duration value in usec</param>
		/// <returns>BarcodeHatchPattern object</returns>
		[SmapiCppIncludedAttribute]
		public static BarcodeHatchPattern CreateDotCircleHatchPattern(float circleRadius, int dotsPerCircle, int dotDuration)
		{
			return new DotCircleBarcodeHatchPattern
			{
				CircleRadius = circleRadius,
				DotsPerCircle = dotsPerCircle,
				DotDuration = dotDuration
			};
		}

		/// <summary>
		/// Hide the constructor of this public abstract class hierarchy
		/// </summary>
		[SmapiCppIncludedAttribute]
		protected internal BarcodeHatchPattern()
		{
		}
	}

	/// <summary>
	/// Represents the line type hatch pattern.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[SmapiCppIgnoredAttribute]
	public class LineBarcodeHatchPattern : BarcodeHatchPattern
	{
		/// <summary>
		/// Variable to hold Line Space of LineHatchPattern.
		/// </summary>
		private float lineSpace;

		/// <summary>
		/// Variable to hold serpentine of LineHatchPattern.
		/// </summary>
		private bool serpentine;

		/// <summary>
		/// Variable to hold vertical of LineHatchPattern.
		/// </summary>
		private bool vertical;

		/// <summary>
		/// Variable to represent whether cells are merged together horizontally or not.
		/// </summary>
		private bool mergeCells;

		/// <summary>
		/// Gets or sets the distance between successive scan lines in the hatch pattern (meters).
		/// </summary>
		public float LineSpace
		{
			get
			{
				return this.lineSpace;
			}

			set
			{
				this.lineSpace = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use the serpentine fill algorithm or not.
		/// </summary>
		public bool Serpentine
		{
			get
			{
				return this.serpentine;
			}

			set
			{
				this.serpentine = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether scan lines are drawn as 
		/// vertical lines or as horizontal lines.
		/// </summary>
		public bool Vertical
		{
			get
			{
				return this.vertical;
			}

			set
			{
				this.vertical = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether cells are to be merged 
		/// together horizontally or not.
		/// </summary>
		public bool MergeCells
		{
			get
			{
				return this.mergeCells;
			}

			set
			{
				this.mergeCells = value;
			}
		}

		/// <summary>
		/// Default Constructor of LineHatchPattern Class.
		/// </summary>
		public LineBarcodeHatchPattern()
		{
			this.lineSpace = 0.01f;
			this.mergeCells = false;
		}

		/// <summary>
		/// The type tag tells a reader which subclass's Deserialize to call. The values read must
		/// match the order written by Serialize.
		/// </summary>
		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Line; }
		}

		/// <summary>
		/// Deserialize method for LineBarcodeHatchPattern.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			this.lineSpace = reader.ReadSingle();
			this.serpentine = reader.ReadBoolean();
			this.vertical = reader.ReadBoolean();

			// Files older than version 32.04 have no merge flag, and mergeCells keeps its false
			// default. Serialize always writes the flag, so a written record is always four fields
			// long.
			if (deserializeVersion >= 32.04f) //ByteVersion.ByteVersion32_04 Merge Cell support
			{
				this.mergeCells = reader.ReadBoolean();
			}
		}

		/// <summary>
		/// This serialize method serializes the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		public override void Serialize(System.IO.BinaryWriter writer)
		{
			// The field order is float, bool, bool, bool, and Deserialize reads them back in this
			// same order.
			writer.Write(this.lineSpace);
			writer.Write(this.serpentine);
			writer.Write(this.vertical);
			writer.Write(this.mergeCells);
		}

		/// <summary>
		/// Clone method for LineBarcodeHatchPattern.
		/// </summary>
		/// <returns>BarcodeHatchPattern object.</returns>
		public override BarcodeHatchPattern Clone()
		{
			return new LineBarcodeHatchPattern { LineSpace = LineSpace, Serpentine = Serpentine, Vertical = Vertical, MergeCells = MergeCells };
		}
	}

	/// <summary>
	/// Represents the helix type hatch pattern
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[SmapiCppIgnoredAttribute]
	public class HelixBarcodeHatchPattern : BarcodeHatchPattern
	{
		/// <summary>
		/// Variable to hold LineSplace for the HelixHatchPattern
		/// </summary>
		private float lineSpace;

		/// <summary>
		/// Gets and sets LineSpace for the HelixHatchPattern
		/// </summary>
		public float LineSpace
		{
			get
			{
				return this.lineSpace;
			}

			set
			{
				this.lineSpace = value;
			}
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Helix; }
		}

		/// <summary>
		/// Initializes the LineSpace to 0.01
		/// </summary>
		public HelixBarcodeHatchPattern()
		{
			this.lineSpace = 0.01f;
		}

		/// <summary>
		/// This method deserializes the class content from the binary file.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			this.lineSpace = reader.ReadSingle();
		}

		/// <summary>
		/// This method Serialized the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		public override void Serialize(System.IO.BinaryWriter writer)
		{
			writer.Write(this.lineSpace);
		}

		/// <summary>
		/// This method duplicates the HelixBarcodeHatchPattern.
		/// </summary>
		/// <returns>BarcodeHatchPattern object</returns>
		public override BarcodeHatchPattern Clone()
		{
			return new HelixBarcodeHatchPattern { LineSpace = LineSpace };
		}
	}

	/// <summary>
	/// Represents the dot type hatch pattern.
	/// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
	[SmapiCppIgnoredAttribute]
	public class DotBarcodeHatchPattern : BarcodeHatchPattern
	{
		/// <summary>
		/// Variable to hold DotDuration for the DotHatchPattern
		/// </summary>
		private int dotDuration;

		/// <summary>
		/// Gets and sets DotDuration for the DotHatchPattern
		/// </summary>
		public int DotDuration
		{
			get
			{
				return this.dotDuration;
			}

			set
			{
				this.dotDuration = value;
			}
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Dot; }
		}

		/// <summary>
		/// Initializes the DotDuration to 100
		/// </summary>
		public DotBarcodeHatchPattern()
		{
			this.dotDuration = 100;
		}

		/// <summary>
		/// This method deserializes the class content from the binary file.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			// Reads back the single Int32 that Serialize writes. The value does not depend on the
			// file version.
			this.dotDuration = reader.ReadInt32();
		}

		/// <summary>
		/// This method Serialized the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		public override void Serialize(System.IO.BinaryWriter writer)
		{
			writer.Write(this.dotDuration);
		}

		/// <summary>
		/// This method duplicates the DotBarcodeHatchPattern.
		/// </summary>
		/// <returns>BarcodeHatchPattern object</returns>
		public override BarcodeHatchPattern Clone()
		{
			return new DotBarcodeHatchPattern { DotDuration = this.DotDuration };
		}
	}

	/// <summary>
	/// Represents the circle type hatch pattern
	/// </summary>
	[SmapiCppIgnoredAttribute]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class CircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		/// <summary>
		/// Variable to hold CircleRadius for the CircleHatchPattern
		/// </summary>
		private float circleRadius;

		/// <summary>
		/// Gets and sets the radius of circle.
		/// </summary>
		public float CircleRadius
		{
			get
			{
				return this.circleRadius;
			}

			set
			{
				this.circleRadius = value;
			}
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.Circle; }
		}

		/// <summary>
		/// Constructur of the Circle Hatch Pattern.
		/// </summary>
		public CircleBarcodeHatchPattern()
		{
			this.circleRadius = 0.005F;
		}

		/// <summary>
		/// This method deserializes the class content from the binary file.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			this.circleRadius = reader.ReadSingle();
		}

		/// <summary>
		/// This method Serialized the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		public override void Serialize(System.IO.BinaryWriter writer)
		{
			writer.Write(this.circleRadius);
		}

		/// <summary>
		/// This method duplicates the CircleBarcodeHatchPattern.
		/// </summary>
		/// <returns>BarcodeHatchPattern object</returns>
		public override BarcodeHatchPattern Clone()
		{
			return new CircleBarcodeHatchPattern { CircleRadius = this.CircleRadius };
		}

	}

	/// <summary>
	/// Reperesents the DotCircle type hatch pattern
	/// </summary>
	[SmapiCppIgnoredAttribute]
	public class DotCircleBarcodeHatchPattern : BarcodeHatchPattern
	{
		/// <summary>
		/// Variable to hold radius of circle
		/// </summary>
		private float circleRadius;

		/// <summary>
		/// Variable to hold the number of dots per circle
		/// </summary>
		private int dotsPerCircle;

		/// <summary>
		/// Variable to hold the dot duration.
		/// Controls the dwell or pause at each dot. The duration value is in microseconds (usec)
		/// as an int. A value of 1000 is 0.001 seconds, 200000 = 0.2 seconds.
		/// </summary>
		private int dotDuration;

		/// <summary>
		/// Controls the dwell or pause at each dot. The duration value is in microseconds (usec)
		/// as an int. A value of 1000 is 0.001 seconds, 200000 = 0.2 seconds.
		/// </summary>
		public int DotDuration
		{
			get
			{
				return this.dotDuration;
			}

			set
			{
				this.dotDuration = value;
			}
		}

		/// <summary>
		/// Controls the number of dots per circle
		/// </summary>
		public int DotsPerCircle
		{
			get
			{
				return this.dotsPerCircle;
			}

			set
			{
				this.dotsPerCircle = value;
			}
		}

		/// <summary>
		/// Gets and sets the radius of circle.
		/// </summary>
		public float CircleRadius
		{
			get
			{
				return this.circleRadius;
			}

			set
			{
				this.circleRadius = value;
			}
		}

		public override BarcodeHatchPatternType BarcodeHatchPatternType
		{
			get { return BarcodeHatchPatternType.DotCircle; }
		}

		/// <summary>
		/// Initializes a new instance of DotCircleBarcodeHatchPattern class
		/// </summary>
		public DotCircleBarcodeHatchPattern()
		{
			// dotDuration is not set here, so it starts at 0.
			this.circleRadius = 0.005f;
			this.dotsPerCircle = 10;
		}

		/// <summary>
		/// This method deserializes the class content from the binary file.
		/// </summary>
		/// <param name="reader">The binary reader object</param>
		/// <param name="deserializeVersion">The version number of the file read by binary reader</param>
		public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
		{
			// The record holds the radius and the dot count, in that order, then from version 32.05
			// the dot duration; an older record keeps the current DotDuration.
			this.circleRadius = reader.ReadSingle();
			this.dotsPerCircle = reader.ReadInt32();
			if (deserializeVersion >= 32.05f)
			{
				this.dotDuration = reader.ReadInt32();
			}
		}

		/// <summary>
		/// This method Serialized the class content to binary file.
		/// </summary>
		/// <param name="writer">The binary writer to write</param>
		public override void Serialize(System.IO.BinaryWriter writer)
		{
			writer.Write(this.circleRadius);
			writer.Write(this.dotsPerCircle);
			writer.Write(this.dotDuration);
		}

		public override BarcodeHatchPattern Clone()
		{
			// Like the serialized form, the clone carries DotDuration as well.
			return new DotCircleBarcodeHatchPattern { CircleRadius = CircleRadius, DotsPerCircle = DotsPerCircle, DotDuration = DotDuration };
		}
	}
}
