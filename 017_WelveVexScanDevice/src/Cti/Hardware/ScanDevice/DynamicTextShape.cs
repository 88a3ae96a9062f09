using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Represents dynamic text 
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DynamicTextShape : ScanShape
    {
        #region Private Members
        private List<HatchPattern> patternList;
        private Point3D location;
        private float textHeight;
        private string variableName;
        private string text;
        private bool evaluateVariableTags;
        private string fontName;
        private float characterGap;
        private float scaleX;
        private float scaleY;
        private float angle;
        private int dotDurationInMicroseconds;
        private MarkingOrder markingOrder;
        private LineHatchPattern primitiveLineHatchPattern;
        private ReferencePositionType referencePosition;
        private Matrix transformationMatrix;
        private float textBoxHeight;
        private float textBoxWidth;
        private Point3D textBoxLocation;
        private TextHorizontalAlign textHorizontalAlign;
        private TextVerticalAlign textVerticalAlign;
        #endregion

        #region Shape type

        /// <summary>
        /// Gets the shape type
        /// </summary>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.DynamicText; }
        }

        #endregion

        #region Additional Properties

        /// <summary>
        /// Gets or sets the location of the dynamic text shape.
        /// </summary>
        [SmapiCppIncluded]
        public Point3D Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the dynamic text.
        /// </summary>
        [SmapiCppIncluded]
        public float Height
        {
            get
            {
                return this.textHeight;
            }
            set
            {
                this.textHeight = value;
            }
        }

        /// <summary>
        /// Gets / Sets the name of variable 
        /// </summary>
        [SmapiCppIncluded]
        public string VariableName
        {
            get
            {
                return this.variableName;
            }
            set
            {
                this.variableName = value;
            }
        }

       
        /// <summary>
        /// Gets/Sets the string data for Dynamic Text
        /// </summary>
        [SmapiCppIncluded]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets the bool value that specifies whether the text data needs to be evaluated.
        /// </summary>
        [SmapiCppIncluded]
        public bool EvaluateVariableTags
        {
            get
            {
                return this.evaluateVariableTags;
            }
            set
            {
                this.evaluateVariableTags = value;
            }
        }

        /// <summary>
        /// Gets or sets the font name of the dynamic text shape.
        /// </summary>
        [SmapiCppIncluded]
        public string FontName
        {
            get
            {
                return this.fontName;
            }

            set
            {
                // Only a bare file name is accepted: if the value carries any directory part,
                // GetFileName strips it and the comparison fails, so the setter throws. An empty
                // string passes because it equals its own file name.
                if (string.Compare(value, System.IO.Path.GetFileName(value), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.fontName = value;
                }

                else
                {
                    throw new ArgumentException(LocalizingResources.ErrorMsg_DynamicArcTextShape_FontNameSpecifyError, LocalizingResources.ExceptionHeader_DynamicArcTextShape_FontName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the character gap of the dynamic text shape.
        /// </summary>
        [SmapiCppIncluded]
        public float CharacterGap
        {
            get
            {
                return this.characterGap;
            }
            set
            {
                this.characterGap = value;
            }
        }

        /// <summary>
        /// Gets or sets the [ScaleX] for the TextData
        /// </summary>
        [SmapiCppIncluded]
        public float ScaleX { get { return this.scaleX; } set { this.scaleX = value; } }

        /// <summary>
        /// Gets or sets the [ScaleY] for the TextData
        /// </summary>
        [SmapiCppIncluded]
        public float ScaleY { get { return this.scaleY; } set { this.scaleY = value; } }

        /// <summary>
        /// Gets or sets the rotation angle in degree. 
        /// </summary>
        [SmapiCppIncluded]
        public float Angle
        {
            get
            {
                return this.angle;
            }
            set
            {
                this.angle = value;
            }
        }

        /// <summary>
        /// Gets or sets the dot duration.
        /// </summary>
        [SmapiCppIncluded]
        public int DotDurationInMicroseconds
        {
            get
            {
                return this.dotDurationInMicroseconds;
            }

            set
            {
                this.dotDurationInMicroseconds = value;
            }
        }

        /// <summary>
        /// Gets or sets the marking order.
        /// </summary>
        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder
        {
            get
            {
                return this.markingOrder;
            }
            set
            {
                this.markingOrder = value;
            }
        }

        /// <summary>
        /// Gets or sets the line hatch pattern.
        /// </summary>
        internal LineHatchPattern HatchPattern
        {
            get
            {
                return this.primitiveLineHatchPattern;
            }
            set
            {
                this.primitiveLineHatchPattern = value;
            }
        }

        /// <summary>
        /// Gets the list of pattern.
        /// </summary>
        [ComVisible(false)]
        [SmapiCppIgnored]
        public System.Collections.ObjectModel.ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            get
            {
                // Returns a snapshot copy, so callers cannot add to or reorder the internal list,
                // and later additions do not show up in a collection already handed out. The
                // pattern objects themselves are shared, not copied.
                return new List<HatchPattern>(this.patternList).AsReadOnly();
            }
        }

        /// <summary>
        /// Gets or sets the flag used to indicate if line hatch pattern is set.
        /// </summary>
        [SmapiCppIncluded]
        public bool IsPrimitiveLineHatchPatternSet { get; set; }

        /// <summary>
        /// Gets and Sets the reference position
        /// </summary>
        [SmapiCppIncluded]
        public ReferencePositionType ReferencePosition { get { return this.referencePosition; } set { this.referencePosition = value; } }

        /// <summary>
        /// Gets or Sets the value for Flipping Style.
        /// </summary>
        [SmapiCppIncluded]
        [Obsolete("FlippingStyle property is deprecated, please use Flip method instead.")]
        public WelveVex.ScanDevice.Base.FlipType FlippingStyle
        {
            get
            {
                // Always reports None. The setter applies a flip to the matrix and does not store
                // a style, so reading back never shows what was set.
                return FlipType.None;
            }

            set
            {
                this.Flip(value);
            }
        }

        /// <summary>
        /// Gets or sets the TransformationMatrix.
        /// </summary>
        [SmapiCppIncluded]
        public Matrix TransformationMatrix
        {
            get
            {
                return this.transformationMatrix;
            }

            set
            {
                // A singular matrix is refused here, so every stored matrix can be inverted later.
                // CopyShape relies on this by assigning a clone through the same setter.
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
        /// Gets or sets TextBoxHeight.
        /// </summary>
        public float TextBoxHeight
        {
            get
            {
                return this.textBoxHeight;
            }

            set
            {
                this.textBoxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets TextBoxWidth.
        /// </summary>
        public float TextBoxWidth
        {
            get
            {
                return this.textBoxWidth;
            }

            set
            {
                this.textBoxWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets TextBoxLocation.
        /// </summary>
        public Point3D TextBoxLocation
        {
            get
            {
                return this.textBoxLocation;
            }

            set
            {
                this.textBoxLocation = value;
            }
        }
        
        /// <summary>
        /// Gets or sets TextHorizontalAlign.
        /// </summary>
        public TextHorizontalAlign TextHorizontalAlign
        {
            get
            {
                return this.textHorizontalAlign;
            }

            set
            {
                this.textHorizontalAlign = value;
            }
        }
        
        /// <summary>
        /// Gets or sets TextVerticalAlign.
        /// </summary>
        public TextVerticalAlign TextVerticalAlign
        {
            get
            {
                return this.textVerticalAlign;
            }

            set
            {
                this.textVerticalAlign = value;
            }
        }
        #endregion

        #region Private method

        private void AddHatchPatternToList(HatchPattern pattern)
        {
            // Adding any list pattern clears the primitive line hatch flag, so
            // GetPrimitiveLineHatchPattern returns null afterwards. The two kinds of fill are
            // mutually exclusive, and the one set last wins.
            this.IsPrimitiveLineHatchPatternSet = false;
            this.patternList.Add(pattern);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicTextShape class. 
        /// </summary>
        public DynamicTextShape()
        {
            // Set defult value
            this.location = new Point3D();

            this.Text = string.Empty;
            this.scaleX = 1.0f;
            this.ScaleY = 1.0f;
            // Routed through the property setter, so the empty default goes through the same
            // file-name check as caller input.
            this.FontName = string.Empty;

            this.variableName = string.Empty;
            this.text = string.Empty;
            
            // The default dot duration is 500000 microseconds, which is half a second per dot.
            this.dotDurationInMicroseconds = 500000;
            this.primitiveLineHatchPattern = new LineHatchPattern();

            this.markingOrder = MarkingOrder.CharDot;
            this.referencePosition = ReferencePositionType.LowerLeft;
            // Routed through the setter so the invertibility rule also holds for the default; a
            // new Matrix is the identity, which is invertible.
            this.TransformationMatrix = new Matrix();

            this.patternList = new List<HatchPattern>();
            this.IsPrimitiveLineHatchPatternSet = false;
            ((IScanShape)this).ShapeName = "Dynamic Text";
        }

        #endregion

        #region Public method

        /// <summary>
        /// Sets the hatch pattern for primitive line shape.
        /// </summary>
        /// <param name="lineSpace">The gap(in inch) between two lines.</param>
        /// <param name="angle">The rotation angle in degree.</param>
        /// <param name="style">The line pattern style.</param>
        /// <param name="repeatCount">How many repeats of each hatch line.</param>
        [SmapiCppIncluded]
        public void SetLineHatchPattern(float lineSpace, float angle, HatchLineStyle style, int repeatCount)
        {
            // Validation runs before any field is written, so a rejected call leaves the earlier
            // pattern and flag unchanged.
            if (lineSpace <= 0.0f)
            {
                throw new ArgumentOutOfRangeException("lineSpace", "Line Space should be greater than zero");
            }

            if (style == HatchLineStyle.SerpentineConnected)
            {
                throw new NotSupportedException("Serpentine Connected hatch patterns not supported for dynamic shapes");
            }
            this.primitiveLineHatchPattern.LineSpace = lineSpace;
            this.primitiveLineHatchPattern.Angle = angle;
            this.primitiveLineHatchPattern.Style = style;
            this.primitiveLineHatchPattern.RepeatCount = repeatCount;
            // Setting this flag is what makes GetPrimitiveLineHatchPattern return a value. A later
            // AddHatchPattern* call clears it again.
            this.IsPrimitiveLineHatchPatternSet = true;
        }

        /// <summary>
        /// Gets the hatch pattern specified for primitive line shape.
        /// </summary>
        [SmapiCppIgnored]
        public HatchPatternLine GetPrimitiveLineHatchPattern()
        {
            // Returns null unless SetLineHatchPattern was the last fill call. Each call builds a
            // new object, so changing the result does not affect this shape.
            HatchPatternLine pattern = null;
            if (this.IsPrimitiveLineHatchPatternSet)
            {
                pattern = new HatchPatternLine();
                pattern.Angle = this.primitiveLineHatchPattern.Angle;
                pattern.LineStyle = this.primitiveLineHatchPattern.Style;
                pattern.Spacing = this.primitiveLineHatchPattern.LineSpace;
                pattern.IndividualHatchLineRepeatCount = this.primitiveLineHatchPattern.RepeatCount;
            }

            return pattern;
        }

        #endregion

        /// <summary>
        /// Clones the DynamicTextShape instance
        /// </summary>
        /// <returns>The cloned instance</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            // The fresh instance already holds constructor defaults. Copy then overwrites them
            // through CopyShape, and the patterns are appended to the new, empty list.
            DynamicTextShape selfCopy = new DynamicTextShape();
            selfCopy.Copy(this);
            return selfCopy;
        }

        /// <summary>
        /// Core clone logic
        /// </summary>
        /// <param name="sourceShape">Source instance</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            DynamicTextShape sourceDynamicText = (DynamicTextShape)sourceShape;
            // Copies the coordinates into this shape's own Point3D, so the clone does not share
            // the source's location object.
            this.Location.Copy(sourceDynamicText.Location.X, sourceDynamicText.Location.Y, sourceDynamicText.Location.Z);
            this.Angle = sourceDynamicText.Angle;
            this.DotDurationInMicroseconds = sourceDynamicText.DotDurationInMicroseconds;
            this.CharacterGap = sourceDynamicText.CharacterGap;
            this.MarkingOrder = sourceDynamicText.MarkingOrder;
            this.FontName = sourceDynamicText.FontName;
            this.MarkingOrder = sourceDynamicText.MarkingOrder;
            this.ReferencePosition = sourceDynamicText.ReferencePosition;
            this.Height = sourceDynamicText.Height;
            this.VariableName = sourceDynamicText.VariableName;
            this.ScaleX = sourceDynamicText.ScaleX;
            this.ScaleY = sourceDynamicText.ScaleY;
            this.Text = sourceDynamicText.Text;
            this.EvaluateVariableTags = sourceDynamicText.EvaluateVariableTags;
            this.TextBoxHeight = sourceDynamicText.TextBoxHeight;
            this.TextBoxWidth = sourceDynamicText.TextBoxWidth;
            if (sourceDynamicText.TextBoxLocation != null)
            {
                this.TextBoxLocation = new Point3D();
                this.TextBoxLocation.Copy(sourceDynamicText.TextBoxLocation.X, sourceDynamicText.TextBoxLocation.Y, sourceDynamicText.TextBoxLocation.Z);
            }

            this.TextHorizontalAlign = sourceDynamicText.TextHorizontalAlign;
            this.TextVerticalAlign = sourceDynamicText.TextVerticalAlign;
            // The hatch values are copied field by field into this shape's own LineHatchPattern,
            // so the two shapes never share one instance.
            this.HatchPattern.LineSpace = sourceDynamicText.HatchPattern.LineSpace;
            this.HatchPattern.RepeatCount = sourceDynamicText.HatchPattern.RepeatCount;
            this.HatchPattern.Style = sourceDynamicText.HatchPattern.Style;
            this.HatchPattern.Angle = sourceDynamicText.HatchPattern.Angle;
            // Cloned so that a later Flip on one shape cannot change the other's matrix.
            this.TransformationMatrix = sourceDynamicText.TransformationMatrix.Clone();
            // Must come after the hatch fields and is not touched by the pattern loop below, so
            // the source flag survives even when list patterns are copied.
            this.IsPrimitiveLineHatchPatternSet = sourceDynamicText.IsPrimitiveLineHatchPatternSet;

            foreach (HatchPattern pattern in sourceDynamicText.HatchPatternList)
            {
                // Each pattern is deep-cloned and appended directly, not through
                // AddHatchPatternToList, so the copied flag above is not cleared.
                this.patternList.Add(pattern.Clone());
            }
        }

        /// <summary>
        /// Flips the geometry around the left-right axis, up-down axis, or origin according to the parameter setting
        /// </summary>
        /// <param name="flippingStyle">A WelveVex.ScanDevice.Base.FlipType enumeration representing a flipping style.</param>
        [SmapiCppIncluded]
        public void Flip(WelveVex.ScanDevice.Base.FlipType flippingStyle)
        {
            // Flipping changes the current transformation matrix in place, so repeated calls build
            // on one another.
            ScanShapeSupporter.UpdateFlipping(this, this.TransformationMatrix, flippingStyle);
        }

        #region Hatch Line Methods

        /// <summary>
        /// Adds the new hatch pattern list with line style filling.
        /// </summary>
        /// <param name="borderGap">The gap from the border to the first hatch line.</param>
        /// <param name="borderGapDirection">The orientation to when applying border gap.</param>
        /// <param name="lineGap">The gap between two lines.</param>
        /// <param name="lineAngle">The rotation angle in degree.</param>
        /// <param name="baseX">Represents the coordinates x of the interference index.</param>
        /// <param name="baseY">Represents the coordinates y of the interference index.</param>
        /// <param name="hatchStyle">The line pattern style.</param>
        /// <param name="withOffset">Value indicate if both offset and line hatch pattern are used.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        /// <param name="individualHatchLineRepeatCount">How many repeats of each hatch line</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, bool withOffset, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, int individualHatchLineRepeatCount)
        {
            // Exact is refused before anything is built, so the pattern list and the primitive
            // flag stay unchanged. Every AddHatchPattern* overload applies the same guard.
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternLine pattern = new HatchPatternLine();
            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            // This overload sets a repeat count but leaves ApplySmoothing at its default. The
            // smoothing overload below does the opposite.
            pattern.IndividualHatchLineRepeatCount = individualHatchLineRepeatCount;

            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with offset style filling.
        /// </summary>
        /// <param name="offsetGap">The gap between two contours.</param>
        /// <param name="style">The offset style.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternOffset pattern = new HatchPatternOffset();
            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with in/out offset style and fill a closed polygon or arc.
        /// </summary>
        /// <param name="insideOffsetGap">The gap between two contours inside the primitive.</param>
        /// <param name="insideOffsetCount">The offset count for the contours inside the primitive.</param>
        /// <param name="outsideOffsetGap">The gap between two contours outside the primitive.</param>
        /// <param name="outsideOffsetCount">The offset count for the contours outside the primitive.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();
            pattern.InsideOffsetGap = insideOffsetGap;
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with helix outward spiral filling.
        /// </summary>
        /// <param name="helixGap">The gap between two contours.</param>
        /// <param name="style">Provides the ability to set the clockwise or counter clock wise  direction.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternHelix pattern = new HatchPatternHelix();
            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;

            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with line style filling.
        /// </summary>
        /// <param name="borderGap">The gap from the border to the first hatch line.</param>
        /// <param name="borderGapDirection">The orientation to when applying border gap.</param>
        /// <param name="lineGap">The gap between two lines.</param>
        /// <param name="lineAngle">The rotation angle in degree.</param>
        /// <param name="baseX">Represents the coordinates x of the interference index.</param>
        /// <param name="baseY">Represents the coordinates y of the interference index.</param>
        /// <param name="hatchStyle">The line pattern style.</param>
        /// <param name="withOffset">Value indicate if both offset and line hatch pattern are used.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        /// <param name="applySmoothing">Indicates whether to apply smoothing.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap, float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle, bool withOffset, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternLine pattern = new HatchPatternLine();
            pattern.BorderGap = borderGap;
            pattern.BorderGapDirection = borderGapDirection;
            pattern.Spacing = lineGap;
            pattern.Angle = lineAngle;
            pattern.BaseX = baseX;
            pattern.BaseY = baseY;
            pattern.LineStyle = hatchStyle;
            pattern.WithOffset = withOffset;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;

            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with offset style filling.
        /// </summary>
        /// <param name="offsetGap">The gap between two contours.</param>
        /// <param name="style">The offset style.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        /// <param name="applySmoothing">Indicates whether to apply smoothing.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternOffset pattern = new HatchPatternOffset();
            pattern.OffsetGap = offsetGap;
            pattern.OffsetStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;
            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with in/out offset style and fill a closed polygon or arc.
        /// </summary>
        /// <param name="insideOffsetGap">The gap between two contours inside the primitive.</param>
        /// <param name="insideOffsetCount">The offset count for the contours inside the primitive.</param>
        /// <param name="outsideOffsetGap">The gap between two contours outside the primitive.</param>
        /// <param name="outsideOffsetCount">The offset count for the contours outside the primitive.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        /// <param name="applySmoothing">Indicates whether to apply smoothing.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternOffsetInOut pattern = new HatchPatternOffsetInOut();
            pattern.InsideOffsetGap = insideOffsetGap;
            pattern.InsideOffsetCount = insideOffsetCount;
            pattern.OutsideOffsetGap = outsideOffsetGap;
            pattern.OutsideOffsetCount = outsideOffsetCount;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;
            this.AddHatchPatternToList(pattern);
        }

        /// <summary>
        /// Adds the new hatch pattern list with helix outward spiral filling.
        /// </summary>
        /// <param name="helixGap">The gap between two contours.</param>
        /// <param name="style">Provides the ability to set the clockwise or counter clock wise  direction.</param>
        /// <param name="algorithm">The offset algorithm (CtC or Miter)</param>
        /// <param name="cornerStyle">Style of the corners in hatch offset algorithm.</param>
        /// <param name="applySmoothing">Indicates whether to apply smoothing.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            HatchPatternHelix pattern = new HatchPatternHelix();
            pattern.HelixGap = helixGap;
            pattern.HelixStyle = style;
            pattern.OffsetAlgorithm = algorithm;
            pattern.CornerStyle = cornerStyle;
            pattern.ApplySmoothing = applySmoothing;
            this.AddHatchPatternToList(pattern);
        }

        // We need this method because IDispatch doesn't support base class member functions   
        /// <summary>
        /// Adds the new hatch pattern list.
        /// </summary>
        /// <param name="hatchPattern">Hatch pattern object.</param>
        public void AddHatchPattern(HatchPattern hatchPattern)
        {
            // Passes the pattern through without any check, including the Exact algorithm check.
            // Like the other adders, it clears the primitive line hatch flag.
            this.AddHatchPatternToList(hatchPattern);
        }



        #endregion
    }
}
