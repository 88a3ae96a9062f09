using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.IO;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Dynamic text shape on a arc.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DynamicArcTextShape : ScanShape
    {
        #region Fields
        private float textHeight;
        private string variableName;
        private string defaultText;
        private string fontName;
        private float characterGap;
        private Point3D center;
        private float radius;
        private float startAngle;
        private float elevation;
        private float scaleX;
        private bool clockwise;
        private ArcTextAlign textAlign;
        private bool evaluateVariableTags;
        private int dotDurationInMicroseconds;
        private MarkingOrder markingOrder;
        // Primitive attribute
        private LineHatchPattern primitiveLineHatchPattern;
        // Scan API 4.0 - HT2-1056756
        private IList<HatchPattern> patternList;
        private Matrix transformationMatrix;
        #endregion
        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <returns> The type of the shape. </returns>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.DynamicArcText; }
        }

        #region Properties
        /// <summary>
        /// Loads or sets a point representing the location of the center of where the arc will render.
        /// </summary>
        [SmapiCppIncluded]
        public Point3D Center
        {
            get { return this.center; }
            set { this.center = value; }
        }

        /// <summary>
        /// Loads or sets the radius of the arc for the rendering of this string.
        /// </summary>
        [SmapiCppIncluded]
        public float Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }

        /// <summary>
        /// Loads or sets indication of whether the rendering of this string of characters will be clockwise or counterclockwise.
        /// </summary>
        [SmapiCppIncluded]
        public bool Clockwise
        {
            get { return this.clockwise; }
            set { this.clockwise = value; }
        }

        /// <summary>
        /// Gets or sets the start angle in degrees of the arc for the rendering of this string.
        /// </summary>
        [SmapiCppIncluded]
        public float StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        /// <summary>
        /// Gets or sets the text alignment option for this dynamic arc text string, default is ArcTextAlign.Start.
        /// </summary>
        [SmapiCppIncluded]
        public ArcTextAlign Align
        {
            get { return this.textAlign; }
            set { this.textAlign = value; }
        }

        /// <summary>
        /// Loads or sets the distance to use as the gap between characters in the string.
        /// </summary>
        [SmapiCppIncluded]
        public float CharacterGap
        {
            get { return this.characterGap; }
            set { this.characterGap = value; }
        }

        /// <summary>
        /// Gets or sets the name of the loaded font(.font) file to use for this text.
        /// When setting this property, use an NC device font file name, discluding a file path (Directory Name).
        /// </summary>
        /// <exception cref="ArgumentException">When setting this property, use an NC device font file name, discluding a file path (Directory Name).</exception>
        [SmapiCppIncluded]
        public string FontName
        {
            get { return this.fontName; }
            set
            {
                // Path.GetFileName strips any directory part, so the comparison is zero only when
                // the value carries no directory. For example "Arial.font" is kept, while
                // "C:\\Fonts\\Arial.font" throws.
                int result = string.Compare(value, Path.GetFileName(value), StringComparison.OrdinalIgnoreCase);

                // A null value passes this check, because Path.GetFileName(null) returns null and
                // string.Compare treats two nulls as equal.
                if (result == 0)
                {
                    // EM3-23832, This is the work around to supress bitmap conversion comparion when it is created by api but not opened from a file
                    this.fontName = value;
                }
                else
                {
                    // TA0-36053,TA0-36061 Message Modification
                    throw new ArgumentException(LocalizingResources.ErrorMsg_DynamicArcTextShape_FontNameSpecifyError,
                        LocalizingResources.ExceptionHeader_DynamicArcTextShape_FontName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the setting that determines whether Variable Prompt tags within the Text to be marked 
        /// will be validated for use in this job or not validated (allowing them to print as is in the mark).
        /// </summary>
        [SmapiCppIncluded]
        public Boolean EvaluateVariableTags
        {
            get { return this.evaluateVariableTags; }
            set { evaluateVariableTags = value; }
        }

        /// <summary>
        /// Gets or sets the Text for this shape to render.
        /// </summary>
        [SmapiCppIncluded]
        public string Text
        {
            get { return this.defaultText; }
            set { this.defaultText = value; }
        }

        /// <summary>
        /// Gets or sets a string value for a variable tag to use for this shape to render.
        /// </summary>
        /// <remarks>
        /// The value of the variable data does not have to be set in the shape, it will be specified before execution.
        /// </remarks>
        [SmapiCppIncluded]
        public string VariableName
        {
            get { return this.variableName; }
            set { this.variableName = value; }
        }

        /// <summary>
        /// Gets or sets the height of the text.
        /// </summary>
        [SmapiCppIncluded]
        public float Height
        {
            get { return this.textHeight; }
            set { this.textHeight = value; }
        }

        /// <summary>
        /// Gets or sets the vertical distance above or below the current processing plane for this shape. 
        /// </summary>
        /// <remarks>
        /// The value is given to the SCAN command ELEVATION that is used to mark the loaded shape.
        /// </remarks>
        [SmapiCppIncluded]
        public float Elevation
        {
            get { return this.elevation; }
            set { this.elevation = value; }
        }

        /// <summary>
        /// Gets or sets the Duration of the single dot.
        /// </summary>
        /// <remarks>
        /// The value is given to the SCAN command PRECISExxx (xxx is this.dotDurationInMicroSeconds).
        /// dotDurationInMicroseconds should be within appropriate range according to the marking device.
        /// Concerning functions that support PRECISE POINTS extension, StaticArcText supports this one.
        /// </remarks>
        [SmapiCppIncluded]
        public int DotDurationInMicroseconds
        {
            get { return this.dotDurationInMicroseconds; }
            set { this.dotDurationInMicroseconds = value; }
        }

        /// <summary>
        /// Gets or sets the marking order for this shape, when marking the shape within a marking vector. See MarkingOrder enum for options.
        /// </summary>
        [SmapiCppIncluded]
        public MarkingOrder MarkingOrder
        {
            get { return this.markingOrder; }
            set { this.markingOrder = value; }
        }

        // Should be private. Only for MarkCreator.
        [SmapiCppIncluded]
        internal LineHatchPattern HatchPattern
        {
            get { return this.primitiveLineHatchPattern; }
            set { this.primitiveLineHatchPattern = value; }
        }

        /// <summary>
        /// Gets the read-only list of line hatch patterns (includes primitive).
        /// </summary>
        /// <example>Sample code to get a primitive line hatch - included in the list
        /// <code>
        /// DynamicArcTextShape shape = psdFile.ScanShapes[0] as DynamicArcTextShape;
        /// List&lt;HatchPatternLine&gt; primHatches = new List&lt;HatchPatternLine&gt;();
        /// foreach (HatchPattern hatch in shape.HatchPatternList)
        /// {
        ///     if ((hatch is HatchPatternLine) && (hatch as HatchPatternLine).IsPrimitivePattern)
        ///         primHatches.Add(hatch as HatchPatternLine);
        /// }
        /// </code>
        /// </example>
        [SmapiCppIgnored]
        [ComVisible(false)]
        public ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            // This builds a fresh copy of the list on every read, so callers cannot add to or
            // reorder patternList through it. The pattern objects themselves are still shared, not
            // cloned.
            get { return new List<HatchPattern>(this.patternList).AsReadOnly(); }
        }

        /// <summary>
        /// Gets if hatch pattern is set or not.
        /// </summary>
        [SmapiCppIgnored]
        public bool IsPrimitiveLineHatchPatternSet { get; set; }
        /// <summary>
        /// Gets or sets the Flipping style(FlipType) for a shape in the MarkJob.
        /// </summary>
        /// <remarks>
        /// The value is given to the SCAN command MIRROR.
        /// </remarks>
        [SmapiCppIncluded]
        [Obsolete("FlippingStyle property is deprecated, please use Flip method instead.")]
        public FlipType FlippingStyle
        {
            get { return FlipType.None; }
            set { this.Flip(value); }
        }
        #endregion

        /// <summary>
        /// Gets or sets the transformation matrix of this shape.
        /// </summary>
        [SmapiCppIncluded]
        public Matrix TransformationMatrix
        {
            get { return this.transformationMatrix; }

            set
            {
                // The matrix must be invertible, so a scale of zero on either axis is rejected
                // here. The constructor's identity matrix always passes this check.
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
        /// Defines The scale factor to apply to the X direction of the Dynamic Text Shape
        /// </summary>
        /// 
        [SmapiCppIncluded]
        public float ScaleX
        {
            get { return this.scaleX; }
            set { this.scaleX = value; }
        }

        /// <summary>
        /// Add hatch pattern to list without case validations
        /// </summary>
        /// <param name="pattern"></param>
        private void AddHatchPatternToList(HatchPattern pattern)
        {
            // Adding any pattern to the list clears the primitive flag. After that,
            // GetPrimitiveLineHatchPattern returns null until SetLineHatchPattern is called again.
            this.IsPrimitiveLineHatchPatternSet = false;
            this.patternList.Add(pattern);
        }

        /// <summary>
        /// Initializes a new instance of the DynamicArcTextShape class.
        /// </summary>
        public DynamicArcTextShape()
        {
            this.center = new Point3D();
            this.radius = 1.0f;
            this.fontName = string.Empty;
            this.variableName = string.Empty;
            this.defaultText = string.Empty;
            // This is the default dot duration for the PRECISE command, in microseconds.
            this.dotDurationInMicroseconds = 500000;
            this.primitiveLineHatchPattern = new LineHatchPattern();
            this.markingOrder = MarkingOrder.OutlineBeforeHatch;
            // This assignment goes through the property setter, so the invertibility check also
            // runs for the default identity matrix.
            TransformationMatrix = new Matrix();
            this.patternList = new List<HatchPattern>();
            this.IsPrimitiveLineHatchPatternSet = false;
            this.scaleX = 1.0f;

            ((IScanShape)this).ShapeName = "Dynamic Arc Text";
        }

        /// <summary>
        /// Defines the line hatch pattern and replaces any previous defined pattern (generates SCAN command FILL).
        /// </summary>
        /// <param name="lineSpace">The space of line hatch (SCAN command FILL 'rs '). Greater than zero.</param>
        /// <param name="angle">The counterclockwise angle to the x-axis of the text baseline 
        /// to indicate the angle of the line hatch (SCAN command FILL 'ang').</param>
        /// <param name="style">The style of line hatch (SCAN command FILL 'btx').</param>
        /// <param name="repeatCount">The counterclockwise angle to the x-axis of the text baseline 
        /// to indicate the angle of the line hatch (SCAN command FILL 'ang').</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// 	<paramref name="lineSpace"/> is not greater than zero. 
        /// </exception>
        [SmapiCppIncluded]
        public void SetLineHatchPattern(float lineSpace, float angle, HatchLineStyle style, int repeatCount)
        {
            // Zero or negative spacing is rejected before any field changes, so a failed call
            // leaves the previous pattern untouched.
            if (lineSpace <= 0)
            {
                throw new ArgumentOutOfRangeException("lineSpace", "Line Space should be greater than zero");
            }

            // Evaluate hatch style
            if (style == HatchLineStyle.Serpentine || style == HatchLineStyle.SerpentineConnected)
            {
                throw new NotSupportedException("Serpentine hatch patterns not supported for dynamic shapes");
            }

            // Set the line hatch values
            this.primitiveLineHatchPattern.LineSpace = lineSpace;
            this.primitiveLineHatchPattern.Angle = angle;
            this.primitiveLineHatchPattern.Style = style;
            this.primitiveLineHatchPattern.RepeatCount = repeatCount;
            // The flag is set last, only after every field has been written.
            this.IsPrimitiveLineHatchPatternSet = true;
        }

        /// <summary>
        /// Gets primitive line hatch pattern
        /// </summary>
        /// <returns>If hatcth pattern is not set, then returns null</returns>
        [SmapiCppIgnored]
        public HatchPatternLine GetPrimitiveLineHatchPattern()
        {
            HatchPatternLine retHatch = null;

            // When the flag is false this returns null, even though primitiveLineHatchPattern
            // still holds the values from the constructor or from earlier calls.
            if (this.IsPrimitiveLineHatchPatternSet)
            {
                retHatch = new HatchPatternLine();
                retHatch.Angle = this.primitiveLineHatchPattern.Angle;
                retHatch.LineStyle = this.primitiveLineHatchPattern.Style;
                retHatch.Spacing = this.primitiveLineHatchPattern.LineSpace;
                retHatch.IndividualHatchLineRepeatCount = this.primitiveLineHatchPattern.RepeatCount;
            }

            return retHatch;
        } 

        /// <summary>
        /// Crates a new DynamicArcTextShape instance that is an exact copy of this DynamicArcTextShape instance.
        /// </summary>
        /// <returns>An ScanShape that is a clone of this DynamicArcTextShape instance.</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            // The new instance starts with the constructor defaults. Copy is expected to overwrite
            // them with the source's values.
            DynamicArcTextShape shape = new DynamicArcTextShape();
            shape.Copy(this);
            return shape;
        }

        #region Hatch-Copying Function
        /// <summary>
        /// Copies the values of DynamicArcText shape specific properties from the specified source DynamicArcText shape.
        /// </summary>
        /// <param name="sourceShape">The source DynamicArcText shape.</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // This is a direct cast, so a source of any other shape type throws
            // InvalidCastException.
            DynamicArcTextShape sourcArcTextShape = (DynamicArcTextShape)sourceShape;
            
            // The coordinates are copied into this shape's own Point3D, so the two shapes do not
            // share a center instance.
            this.Center.Copy(sourcArcTextShape.Center.X, sourcArcTextShape.Center.Y, sourcArcTextShape.Center.Z);

            this.Radius = sourcArcTextShape.Radius;
            this.CharacterGap = sourcArcTextShape.CharacterGap;
            this.Clockwise = sourcArcTextShape.Clockwise;
            this.EvaluateVariableTags = sourcArcTextShape.EvaluateVariableTags;
            this.DotDurationInMicroseconds = sourcArcTextShape.DotDurationInMicroseconds;
            this.Elevation = sourcArcTextShape.Elevation;
            // This goes through the FontName setter, so the source's name is checked again and one
            // with a directory part would throw here.
            this.FontName = sourcArcTextShape.FontName;
            this.MarkingOrder = sourcArcTextShape.MarkingOrder;

            this.StartAngle = sourcArcTextShape.StartAngle;
            this.Text = sourcArcTextShape.Text;
            this.Align = sourcArcTextShape.Align;
            this.Height = sourcArcTextShape.Height;
            this.VariableName = sourcArcTextShape.VariableName;
            this.ScaleX = sourcArcTextShape.ScaleX;

            // The primitive hatch is copied field by field into this shape's own LineHatchPattern
            // rather than sharing the source's object.
            this.HatchPattern.LineSpace = sourcArcTextShape.HatchPattern.LineSpace;
            this.HatchPattern.RepeatCount = sourcArcTextShape.HatchPattern.RepeatCount;
            this.HatchPattern.Style = sourcArcTextShape.HatchPattern.Style;
            this.HatchPattern.Angle = sourcArcTextShape.HatchPattern.Angle;
            // The matrix is cloned so that a later transform on either shape does not affect the
            // other. The setter checks invertibility again.
            this.TransformationMatrix = sourcArcTextShape.TransformationMatrix.Clone();
            // The flag is copied after the hatch fields so the target matches the source's set or
            // unset state.
            this.IsPrimitiveLineHatchPatternSet = sourcArcTextShape.IsPrimitiveLineHatchPatternSet;

            // Each pattern is cloned and added directly to patternList, bypassing
            // AddHatchPatternToList, so the primitive flag copied above is not cleared. Patterns
            // already in this list are kept, and the new ones are appended after them.
            foreach (HatchPattern pattern in sourcArcTextShape.HatchPatternList)
            {
                this.patternList.Add(pattern.Clone());
            }
        }
        #endregion

        #region APIs to MARK

        /// <summary>
        /// Changes the flipping on the current shape.
        /// </summary>
        /// <remarks>
        /// The marking object will be moved to the location of the mirrored object but will not be rotated.
        /// MIRROR Command is used to implement this function.
        /// </remarks>
        /// <param name="flippingStyle">The flipping type to set.</param>
        [SmapiCppIncluded]
        public void Flip(FlipType flippingStyle)
        {
            // The flip is applied through the shared supporter using this shape's current
            // transformation matrix.
            ScanShapeSupporter.UpdateFlipping(this, this.TransformationMatrix, flippingStyle);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern line. 
        /// </summary>
        /// <param name="borderGap">A gap in distance to add to start and end of all line hatches.</param>
        /// <param name="borderGapDirection">The direction to extend points of a line hatch.</param>
        /// <param name="lineGap">The space of hatch line.</param>
        /// <param name="lineAngle">The angle of hatch line.</param>
        /// <param name="baseX">X-coordinate of the first base point from where the hatch lines are calculated.</param>
        /// <param name="baseY">Y-coordinate of the first base point from where the hatch lines are calculated.</param>
        /// <param name="hatchStyle">The hatch line style to use.</param>
        /// <param name="withOffset">Indicates whether the offset operation is performed.</param>
        /// <param name="algorithm">Algorithm for offset operation before the Line hatch.</param>
        /// <param name="cornerStyle">Specify if sharp, round or power round corners will be used.</param>
        /// <param name="individualHatchLineRepeatCount">Value at which individual hatch line gets repeated</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, 
            float lineGap, float lineAngle, 
            float baseX, float baseY,
            HatchLineStyle hatchStyle, bool withOffset, 
            HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, 
            int individualHatchLineRepeatCount)
        {
            // The InterferenceIndex algorithm is rejected before anything is added, so the list
            // stays unchanged.
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternLine lineOffset = new HatchPatternLine();
            {
                lineOffset.BorderGap = borderGap;
                lineOffset.BorderGapDirection = borderGapDirection;
                lineOffset.Spacing = lineGap;
                lineOffset.Angle = lineAngle;
                lineOffset.BaseX = baseX;
                lineOffset.BaseY = baseY;
                lineOffset.LineStyle = hatchStyle;

                lineOffset.WithOffset = withOffset;
                lineOffset.OffsetAlgorithm = algorithm;
                lineOffset.CornerStyle = cornerStyle;

                lineOffset.IndividualHatchLineRepeatCount = individualHatchLineRepeatCount;
            }
            // This appends to the list and clears the primitive flag. The primitive settings
            // themselves stay in primitiveLineHatchPattern.
            this.AddHatchPatternToList(lineOffset);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern offset filling.
        /// </summary>
        /// <param name="offsetGap">Ratio of the hatch offset space. A gap in distance to add in the offset operation.</param>
        /// <param name="style">Hatch offset style. Inlcude the specification of the direction and angle of hatch offset.</param>
        /// <param name="algorithm">Algorithm for offset operation before the Line hatch.</param>
        /// <param name="cornerStyle">Specify if sharp, round or power round corners will be used.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternOffset offset = new HatchPatternOffset();
            {
                offset.OffsetGap = offsetGap;
                offset.OffsetStyle = style;
                offset.OffsetAlgorithm = algorithm;
                offset.CornerStyle = cornerStyle;
            }
            this.AddHatchPatternToList(offset);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern offset filling.
        /// </summary>
        /// <param name="insideOffsetGap">Inside Offset Gap.</param>
        /// <param name="insideOffsetCount">Inside Offset Count.</param>
        /// <param name="outsideOffsetGap">Outside Offset Gap.</param>
        /// <param name="outsideOffsetCount">Outside Offset Count.</param>
        /// <param name="algorithm">Hatch Offset Algorithm.</param>
        /// <param name="cornerStyle">Corner style.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternOffsetInOut offsetInOut = new HatchPatternOffsetInOut();
            {
                offsetInOut.InsideOffsetGap = insideOffsetGap;
                offsetInOut.InsideOffsetCount = insideOffsetCount;
                offsetInOut.OutsideOffsetGap = outsideOffsetGap;
                offsetInOut.OutsideOffsetCount = outsideOffsetCount;
                offsetInOut.OffsetAlgorithm = algorithm;
                offsetInOut.CornerStyle = cornerStyle;
            }

            this.AddHatchPatternToList(offsetInOut);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern helix filling.
        /// </summary>
        /// <param name="helixGap">Distance between points. A gap in distance to add around shape.</param>
        /// <param name="style">Helix design style.</param>
        /// <param name="algorithm">Hatch Offset Algorithm.</param>
        /// <param name="cornerStyle">Corner Style.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternHelix helixFilling = new HatchPatternHelix();
            {
                helixFilling.HelixGap = helixGap;
                helixFilling.HelixStyle = style;
                helixFilling.OffsetAlgorithm = algorithm;
                helixFilling.CornerStyle = cornerStyle;
            }

            this.AddHatchPatternToList(helixFilling);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern line. 
        /// </summary>
        /// <param name="borderGap">A gap in distance to add to start and end of all line hatches.</param>
        /// <param name="borderGapDirection">The direction to extend points of a line hatch.</param>
        /// <param name="lineGap">The space of hatch line.</param>
        /// <param name="lineAngle">The angle of hatch line.</param>
        /// <param name="baseX">X-coordinate of the first base point from where the hatch lines are calculated.</param>
        /// <param name="baseY">Y-coordinate of the first base point from where the hatch lines are calculated.</param>
        /// <param name="hatchStyle">The hatch line style to use.</param>
        /// <param name="withOffset">Indicates whether the offset operation is performed.</param>
        /// <param name="algorithm">Algorithm for offset operation before the Line hatch.</param>
        /// <param name="cornerStyle">Specify if sharp, round or power round corners will be used.</param>
        /// <param name="applySmoothing">Apply smoothing to hatch line.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternLine(float borderGap, HatchLineBorderGapDirection borderGapDirection, 
            float lineGap, float lineAngle, 
            float baseX, float baseY,
            HatchLineStyle hatchStyle, bool withOffset, HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            // This overload sets ApplySmoothing instead of IndividualHatchLineRepeatCount, which
            // keeps its default.
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternLine lineOffset = new HatchPatternLine();
            {
                lineOffset.BorderGap = borderGap;
                lineOffset.BorderGapDirection = borderGapDirection;
                lineOffset.Spacing = lineGap;
                lineOffset.Angle = lineAngle;
                lineOffset.BaseX = baseX;
                lineOffset.BaseY = baseY;
                lineOffset.LineStyle = hatchStyle;

                lineOffset.WithOffset = withOffset;
                lineOffset.OffsetAlgorithm = algorithm;
                lineOffset.CornerStyle = cornerStyle;

                lineOffset.ApplySmoothing = applySmoothing;
            }
            this.AddHatchPatternToList(lineOffset);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern offset filling.
        /// </summary>
        /// <param name="offsetGap">Ratio of the hatch offset space. A gap in distance to add in the offset operation.</param>
        /// <param name="style">Hatch offset style. Inlcude the specification of the direction and angle of hatch offset.</param>
        /// <param name="algorithm">Algorithm for offset operation before the Line hatch.</param>
        /// <param name="cornerStyle">Specify if sharp, round or power round corners will be used.</param>
        /// <param name="applySmoothing">Apply smoothing to hatch line.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetFilling(float offsetGap, HatchOffsetStyle style, 
            HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternOffset offset = new HatchPatternOffset();
            {
                offset.OffsetGap = offsetGap;
                offset.OffsetStyle = style;
                offset.OffsetAlgorithm = algorithm;
                offset.CornerStyle = cornerStyle;
                offset.ApplySmoothing = applySmoothing;
            }
            this.AddHatchPatternToList(offset);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern offset filling.
        /// </summary>
        /// <param name="insideOffsetGap">Inside Offset Gap.</param>
        /// <param name="insideOffsetCount">Inside Offset Count.</param>
        /// <param name="outsideOffsetGap">Outside Offset Gap.</param>
        /// <param name="outsideOffsetCount">Outside Offset Count.</param>
        /// <param name="algorithm">Hatch Offset Algorithm.</param>
        /// <param name="cornerStyle">Corner style.</param>
        /// <param name="applySmoothing">Apply smoothing to hatch line.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternOffsetInOut(float insideOffsetGap, int insideOffsetCount, float outsideOffsetGap, int outsideOffsetCount,
            HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternOffsetInOut offsetInOut = new HatchPatternOffsetInOut();
            {
                offsetInOut.InsideOffsetGap = insideOffsetGap;
                offsetInOut.InsideOffsetCount = insideOffsetCount;
                offsetInOut.OutsideOffsetGap = outsideOffsetGap;
                offsetInOut.OutsideOffsetCount = outsideOffsetCount;
                offsetInOut.OffsetAlgorithm = algorithm;
                offsetInOut.CornerStyle = cornerStyle;
                offsetInOut.ApplySmoothing = applySmoothing;
            }

            this.AddHatchPatternToList(offsetInOut);
        }

        /// <summary>
        /// Include the definition of subsequent hatch pattern helix filling.
        /// </summary>
        /// <param name="helixGap">Distance between points. A gap in distance to add around shape.</param>
        /// <param name="style">Helix design style.</param>
        /// <param name="algorithm">Hatch Offset Algorithm.</param>
        /// <param name="cornerStyle">Corner Style.</param>
        /// <param name="applySmoothing">Apply smoothing to hatch line.</param>
        [SmapiCppIncluded]
        public void AddHatchPatternHelixFilling(float helixGap, HelixStyle style, 
            HatchOffsetAlgorithm algorithm, HatchCornerStyle cornerStyle, bool applySmoothing)
        {
            if (algorithm == HatchOffsetAlgorithm.InterferenceIndex)
            {
                throw new NotImplementedException(LocalizingResources.ErrorMessage_HatchShape_HatchOffsetInterferenceIndexNotImplemented);
            }

            // Add this pattern
            HatchPatternHelix helixFilling = new HatchPatternHelix();
            {
                helixFilling.HelixGap = helixGap;
                helixFilling.HelixStyle = style;
                helixFilling.OffsetAlgorithm = algorithm;
                helixFilling.CornerStyle = cornerStyle;
                helixFilling.ApplySmoothing = applySmoothing;
            }

            this.AddHatchPatternToList(helixFilling);
        }

        /// <summary>
        /// Adds any hatch pattern type to the list.
        /// </summary>
        /// <param name="hatchPattern">Hatch pattern to add to list.</param>
        public void AddHatchPattern(HatchPattern hatchPattern)
        {
            // No algorithm check is made here, so a pattern using InterferenceIndex is accepted
            // through this path. Adding it still clears the primitive flag.
            this.AddHatchPatternToList(hatchPattern);
        }
        #endregion
    }
}
