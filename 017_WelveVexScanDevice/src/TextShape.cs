using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Ixtador.Framework.Shapes;

using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Individual text that will be scanned on the Scanner.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class TextShape : ScanShape
    {
        /// <summary>
        /// List of Characters that representes
        /// one line of Text.
        /// Each Character can have different properties.
        /// </summary>
        private List<Character> characters;

        /// <summary>
        /// Shape-level hatch patterns, kept in insertion order; every Add method appends and only
        /// ClearHatchPatterns empties the list.
        /// </summary>
        private List<Base.HatchPattern> hatchPatternList;

        /// <summary>
        /// Hatch id to laser parameters. It is filled on demand from the characters and can be
        /// replaced wholesale through AddToMapCharHatchToLaserParams.
        /// </summary>
        private Dictionary<int, Base.LaserParameters> mapCharHatchToLaserParams = new Dictionary<int, Base.LaserParameters>();

        /// <summary>
        /// Transformation matrix for scaling, rotating and translating the text.
        /// </summary>
        private Matrix transformationMatrix;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TextShape()
            : base()
        {
            // Both lists start empty so the Add methods and CopyShape can append without null
            // checks.
            this.characters = new List<Character>();
            this.hatchPatternList = new List<Base.HatchPattern>();

            this.Location = new Base.Point3D();

            // Default dot duration of 500000 microseconds, which is half a second.
            this.DotDurationMicroseconds = 500000;
            // With the Factor style, a LineSpace of 1 is the default spacing between lines.
            this.LineSpaceStyle = TextLineSpaceStyle.Factor;
            this.LineSpace = 1f;

            // A scale of 1 leaves the text at its natural size in both directions.
            this.ScaleX = 1f;
            this.ScaleY = 1f;

            // An identity matrix is invertible, so it passes the check in the TransformationMatrix
            // setter.
            this.TransformationMatrix = new Matrix();

            this.Kerning = true;

            (this as IScanShape).ShapeName = "Text";
        }

        /// <summary>
        /// The shape type.
        /// </summary>
        public override ScanShapeType ShapeType
        {
            // Fixed per class; drawing and serialization code can switch on this value to reach
            // the text-specific paths.
            get { return ScanShapeType.Text; }
        }

        /// <summary>
        /// Gets/sets the position of the text.
        /// </summary>
        public Base.Point3D Location { get; set; }

        /// <summary>
        /// Gets/sets the dot duration in microsecond.
        /// </summary>
        public int DotDurationMicroseconds { get; set; }

        /// <summary>
        /// Gets/sets the angle of the text (clock-wise)
        /// </summary>
        public float Angle { get; set; }

        /// <summary>
        /// Gets/sets the text angle for italic style.
        /// Note: Italic style must be set to some characters in order to take effect.
        /// </summary>
        public float ItalicAngle { get; set; }

        /// <summary>
        /// Gets/sets the horizontal scale of the text.
        /// </summary>
        public float ScaleX { get; set; }

        /// <summary>
        /// Gets/sets the vertical scale of the text.
        /// </summary>
        public float ScaleY { get; set; }

        /// <summary>
        /// Gets/sets whether kerning is enabled for the text.
        /// </summary>
        public bool Kerning { get; set; }

        /// <summary>
        /// Gets/sets whether word wrap is enabled for the text.
        /// </summary>
        public bool WordWrap { get; set; }

        /// <summary>
        /// Gets/sets the width of the text box.
        /// The text box plays a role that limits word wrap boundary.
        /// </summary>
        public float TextBoxWidth { get; set; }

        /// <summary>
        /// Gets/sets the height of the text box.
        /// The text box plays a role that limits word wrap boundary.
        /// </summary>
        public float TextBoxHeight { get; set; }

        /// <summary>
        /// Gets/sets the text space between two lines.
        /// </summary>
        public float LineSpace { get; set; }

        /// <summary>
        /// Gets/sets the text line space style.
        /// </summary>
        public TextLineSpaceStyle LineSpaceStyle { get; set; }

        /// <summary>
        /// Gets/sets the horizontal alignment of the text.
        /// The alignment is based on the width of the text box.
        /// </summary>
        public TextHorizontalAlign HorizontalAlign { get; set; }

        /// <summary>
        /// Gets/sets the vertical alignment of the text.
        /// The alignment is based on the height of the text box.
        /// </summary>
        public TextVerticalAlign VerticalAlign { get; set; }

        /// <summary>
        /// Characters contained in this text.
        /// Different properties can be specified in individual Character
        /// objects.
        /// </summary>
        [ComVisible(false)]
        public IList<Character> Characters
        {
            // Returns the live list, so callers add or remove characters directly rather than
            // working on a copy.
            get { return characters; }
        }

        /// <summary>
        /// Hatch patterns related to this text.
        /// </summary>
        [ComVisible(false)]
        public IEnumerable<Base.HatchPattern> HatchPatternList
        {
            // Exposed as IEnumerable so callers cannot add to the list directly and must go
            // through the Add methods, which set IsShapeLevelHatch.
            get { return this.hatchPatternList; }
        }

        /// <summary>
        /// Merges every character's hatch map into the shape-level map and returns the shared
        /// instance, not a copy. When two characters use the same key, the first one found wins.
        /// Entries are never removed here, so keys from characters that have since been deleted
        /// stay until AddToMapCharHatchToLaserParams replaces the map.
        /// </summary>
        public Dictionary<int, Base.LaserParameters> GetMapCharHatchToLaserParams()
        {
            foreach (var character in Characters)
            {
                // Characters without a hatch map are skipped.
                if (character.MapHatchToLaserParams != null)
                {
                    foreach (var kvp in character.MapHatchToLaserParams)
                    {
                        // Keeps any existing entry rather than overwriting it, so repeated calls
                        // give the same result and Add never throws on a duplicate key.
                        if (!this.mapCharHatchToLaserParams.ContainsKey(kvp.Key))
                        {
                            this.mapCharHatchToLaserParams.Add(kvp.Key, kvp.Value);
                        }
                    }
                }
            }

            return this.mapCharHatchToLaserParams;
        }

        /// <summary>
        /// Replaces the map with the caller's dictionary by reference, so later changes the caller
        /// makes to that dictionary show up here. A null argument leaves the current map untouched.
        /// </summary>
        public void AddToMapCharHatchToLaserParams(Dictionary<int, Base.LaserParameters> mapHatchToLaserParams)
        {
            if (mapHatchToLaserParams != null)
            {
                // Clears the old map before it is dropped, so anyone still holding the instance
                // returned by GetMapCharHatchToLaserParams now sees it empty.
                if (!ReferenceEquals(this.mapCharHatchToLaserParams, mapHatchToLaserParams))
                {
                    this.mapCharHatchToLaserParams.Clear();
                }
                this.mapCharHatchToLaserParams = mapHatchToLaserParams;
            }
        }

        /// <summary>
        /// Adds one hatch pattern line to the end of the existing hatch patterns.
        /// </summary>
        /// <param name="borderGap">Defines the border gap for the text.</param>
        /// <param name="borderGapDirection">Defines the direction of border gap.</param>
        /// <param name="lineGap">Gap in between lines.</param>
        /// <param name="lineAngle">Hatch line angle.</param>
        /// <param name="baseX">Base X where the hatch pattern starts.</param>
        /// <param name="baseY">Base Y where the hatch pattern starts.</param>
        /// <param name="hatchStyle">The hatching method.</param>
        /// <param name="withOffset">The base point of the hatching (X  and Y) offset or not.</param>
        /// <param name="algorithm">Hatching method.</param>
        /// <param name="cornerStyle">The corner style</param>
        public void AddHatchPatternLine(float borderGap, Base.HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle,
            float baseX, float baseY, Base.HatchLineStyle hatchStyle, bool withOffset, Base.HatchOffsetAlgorithm algorithm, Base.HatchCornerStyle cornerStyle)
        {
            // Every argument is stored as given; no value is range-checked here.
            var hatchPatternLine = new Base.HatchPatternLine();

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

            // Marks the pattern as applying to the whole text rather than to a single character.
            hatchPatternLine.IsShapeLevelHatch = true;

            this.hatchPatternList.Add(hatchPatternLine);
        }

        /// <summary>
        /// Adds one hatch pattern tot he end of the existing hatch patterns.
        /// </summary>
        /// <param name="offsetGap">Gap in between lines.</param>
        /// <param name="style">Defines the style of pattern and its orientation.</param>
        /// <param name="algorithm">Defines the type of offset calculation algorithm to use.</param>
        /// <param name="cornerStyle">Defines the corner style to apply when to a joint in the offsetted shape.</param>
        public void AddHatchPatternOffsetFilling(float offsetGap, Base.HatchOffsetStyle style, Base.HatchOffsetAlgorithm algorithm, Base.HatchCornerStyle cornerStyle)
        {
            var hatchPatternOffset = new Base.HatchPatternOffset();

            hatchPatternOffset.OffsetGap = offsetGap;
            hatchPatternOffset.OffsetStyle = style;
            hatchPatternOffset.OffsetAlgorithm = algorithm;
            hatchPatternOffset.CornerStyle = cornerStyle;

            // Marks the pattern as applying to the whole text rather than to a single character.
            hatchPatternOffset.IsShapeLevelHatch = true;

            this.hatchPatternList.Add(hatchPatternOffset);
        }

        /// <summary>
        /// Adds one hatch pattern line to the end of the existing hatch patterns.
        /// </summary>
        /// <param name="insideOffsetGap">Gap in between offsets going inside.</param>
        /// <param name="insideOffsetCount">Number of offsets to be applied going inside.</param>
        /// <param name="outsideOffsetGap">Gap in between offsets going outside.</param>
        /// <param name="outsideOffsetCount">Number of aditional offsets to be applied going outside.</param>
        /// <param name="algorithm">Defines the type of offset calculation algorithm to use.</param>
        /// <param name="cornerStyle">Defines the corner style to apply when to a joint in the offsetted shape.</param>
        public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount,
            Base.HatchOffsetAlgorithm algorithm, Base.HatchCornerStyle cornerStyle)
        {
            // The inside and outside offset counts are stored unchecked, so a negative or zero
            // count passes through as is.
            var hatchPatternOffset = new Base.HatchPatternOffsetInOut();

            hatchPatternOffset.InsideOffsetGap = insideOffsetGap;
            hatchPatternOffset.InsideOffsetCount = insideOffsetCount;
            hatchPatternOffset.OutsideOffsetGap = outsideOffsetGap;
            hatchPatternOffset.OutsideOffsetCount = outsideOffsetCount;
            hatchPatternOffset.OffsetAlgorithm = algorithm;
            hatchPatternOffset.CornerStyle = cornerStyle;

            // Marks the pattern as applying to the whole text rather than to a single character.
            hatchPatternOffset.IsShapeLevelHatch = true;

            this.hatchPatternList.Add(hatchPatternOffset);
        }

        /// <summary>
        /// Adds one hatch pattern line to the end of the existing hatch patterns.
        /// </summary>
        /// <param name="helixGap">Gap in between lines.</param>
        /// <param name="style">Defines the style of pattern and its direction.</param>
        /// <param name="algorithm">Defines the type of offset calculation algorithm to use.</param>
        /// <param name="cornerStyle">Defines the corner style to apply when to a joint in the offsetted shape.</param>
        public void AddHatchPatternHelixFilling(float helixGap, Base.HelixStyle style, Base.HatchOffsetAlgorithm algorithm, Base.HatchCornerStyle cornerStyle)
        {
            var hatchPatternHelix = new Base.HatchPatternHelix();

            hatchPatternHelix.HelixGap = helixGap;
            hatchPatternHelix.HelixStyle = style;
            hatchPatternHelix.OffsetAlgorithm = algorithm;
            hatchPatternHelix.CornerStyle = cornerStyle;

            // Marks the pattern as applying to the whole text rather than to a single character.
            hatchPatternHelix.IsShapeLevelHatch = true;

            this.hatchPatternList.Add(hatchPatternHelix);
        }

        /// <summary>
        /// Clears all the previously added hatch patterns.
        /// </summary>
        public void ClearHatchPatterns()
        {
            // Removes only the shape-level patterns; hatch maps held by characters are not
            // affected.
            this.hatchPatternList.Clear();
        }

        /// <summary>
        /// Add hatch pattern.
        /// </summary>
        /// <param name="hatchPattern">The hatch patters.</param>
        public void AddHatchPattern(Base.HatchPattern hatchPattern)
        {
            // Mutates the caller's object instead of copying it, so the same instance is shared
            // with this shape.
            hatchPattern.IsShapeLevelHatch = true;
            hatchPatternList.Add(hatchPattern);
        }

        /// <summary>
        /// Adds text to be scanned.
        /// </summary>
        /// <param name="text">The text to be scanned.
        /// May contain "\n" or "\r\n" for multiple lines.</param>
        /// <param name="fontName">The font name. e.g., "Arial".</param>
        /// <param name="fontStyle">The style of the font to use.</param>
        /// <param name="height">The height of the font.</param>
        /// <param name="gap">The gap to put between characters.</param>
        /// <returns></returns>
        public void AddText(string text, string fontName, int fontStyle, float height, float gap)
        {
            // COM-facing overload. The int is cast straight to FontStyle, so flag combinations
            // such as Bold|Italic (1|2 = 3) pass through.
            AddText(text, fontName, (System.Drawing.FontStyle)fontStyle, height, gap);
        }

        /// <summary>
        /// Adds text to be scanned.
        /// </summary>
        /// <param name="text">The text to be scanned.
        /// May contain "\n" or "\r\n" for multiple lines.</param>
        /// <param name="fontName">The font name. e.g., "Arial".</param>
        /// <param name="fontStyle">The style of the font to use.</param>
        /// <param name="height">The height of the font.</param>
        /// <param name="gap">The gap to put between characters.</param>
        /// <returns></returns>
        [ComVisible(false)]
        public void AddText(string text, string fontName, FontStyle fontStyle, float height, float gap)
        {
            // The checker may rewrite this through the ref argument, and the rewritten name is the
            // one stored on each character.
            string newFontName = fontName;

            if (ScanDeviceSupportiveFunctions.CheckFontIsValidAndThrowException(fontName, ref newFontName))
            {

                // Only rejects a style that is exactly Strikeout or exactly Underline. A
                // combination such as Bold|Underline is not equal to either value and passes.
                if (fontStyle == FontStyle.Strikeout || fontStyle == FontStyle.Underline)
                {
                    throw new ArgumentException("Strikeout and Underline font styles are not supported", "fontStyle");
                }

                // A template character that holds the shared font settings; each character of the
                // text is cloned from it.
                var character = new Character();

                character.FontName = newFontName;
                character.FontStyle = fontStyle;
                character.Height = height;
                character.CharacterGap = gap;

                // One Character is created per UTF-16 code unit. Newline characters are kept as
                // entries, and a surrogate pair becomes two entries. An empty string adds nothing.
                for (int i = 0; i < text.Length; i++)
                {
                    Character newCharacter = character.Clone();
                    newCharacter.CharacterUnicode = text[i];
                    characters.Add(newCharacter);
                }
            }
        }

        #region utility methods
        /// <summary>
        /// Clones this shape.
        /// </summary>
        /// <returns>The cloned version of this shape.</returns>
        public override ScanShape Clone()
        {
            var newTextShape = new TextShape();

            // Copy on the base class is expected to call the CopyShape override below, which fills
            // in the text-specific fields.
            newTextShape.Copy(this);

            return newTextShape;
        }

        /// <summary>
        /// Copies the given source shape.
        /// </summary>
        /// <param name="sourceShape">The source shape to copy from.</param>
        protected override void CopyShape(ScanShape sourceShape)
        {
            // Throws InvalidCastException if the source is not a TextShape.
            TextShape newTextShape = (TextShape)sourceShape;

            // Writes the coordinates into the existing Location object rather than sharing the
            // source's reference.
            Location.Copy(newTextShape.Location.X, newTextShape.Location.Y, newTextShape.Location.Z);
            Angle = newTextShape.Angle;

            DotDurationMicroseconds = newTextShape.DotDurationMicroseconds;

            ItalicAngle = newTextShape.ItalicAngle;
            Angle = newTextShape.Angle;
            Kerning = newTextShape.Kerning;
            WordWrap = newTextShape.WordWrap;
            TextBoxHeight = newTextShape.TextBoxHeight;
            TextBoxWidth = newTextShape.TextBoxWidth;
            LineSpace = newTextShape.LineSpace;
            LineSpaceStyle = newTextShape.LineSpaceStyle;

            ScaleX = newTextShape.ScaleX;
            ScaleY = newTextShape.ScaleY;

            HorizontalAlign = newTextShape.HorizontalAlign;
            VerticalAlign = newTextShape.VerticalAlign;

            // Cloned so that later changes to either shape's matrix do not affect the other.
            TransformationMatrix = newTextShape.TransformationMatrix.Clone();

            // Appends to whatever patterns already exist. This is a true copy only when the target
            // starts empty, as it does in Clone.
            foreach (var hatchPattern in newTextShape.HatchPatternList)
            {
                var newHatchPattern = hatchPattern.Clone();
                hatchPatternList.Add(newHatchPattern);
            }

            // Each character is copied field by field into a new object, so the two shapes never
            // share a Character. Like the patterns, these are appended after any existing
            // characters.
            foreach (var character in newTextShape.Characters)
            {
                var newCharacter = new Character();
                newCharacter.Copy(character);
                characters.Add(newCharacter);
            }
        }

        /// <summary>
        /// Moves the text shape to the given location, with a corresponding reference position of the text.
        /// </summary>
        /// <param name="point">New position to which the text is to be moved.</param>
        /// <param name="referencePositionType">The direction or the reference position of the text which is to be moved.</param>
        public void Move(Base.Point3D point, Base.ReferencePositionType referencePositionType)
        {
            if (point != null)
            {
                // The helper object is built from the current state only to measure the boundary,
                // and the reference style is set on it before the point is looked up.
                var text = this.GetIxtadorTextShape();
                text.SetReferencePointStyle((Ixtador.Framework.Shapes.ReferencePositionStyle)referencePositionType, false);
                var referencePoint = BoundaryHelper.FindPointOfShapeAccordingToBoundaryBox(text, referencePositionType);

                // If no reference point is found, for example when there is no boundary to
                // measure, the shape stays where it is.
                if (referencePoint != null)
                {
                    // Moves by the offset that places the chosen reference point on the target.
                    // For example, a target of (10, 5) with a reference point of (4, 2) moves the
                    // shape by (6, 3).
                    var dX = point.X - referencePoint.X;
                    var dY = point.Y - referencePoint.Y;
                    Move(dX, dY);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the 2D transformation matrix.
        /// </summary>
        public Matrix TransformationMatrix
        {
            get
            {
                return this.transformationMatrix;
            }
            set
            {
                // Only invertible matrices are accepted, so the transform can always be reversed;
                // a non-invertible matrix throws. A null value throws NullReferenceException
                // rather than ArgumentException.
                if (value.IsInvertible)
                {
                    // Stores the caller's Matrix by reference, not a copy.
                    this.transformationMatrix = value;
                }
                else
                {
                    throw new ArgumentException("The given matrix is not invertible.", "TransformationMatrix");
                }
            }
        }
        #endregion
    }
}
