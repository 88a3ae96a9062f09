/*
 * Text wrapper that exposes a TextEntity's layout and font settings and converts them into a
 * scanner TextShape. Lengths are treated as inches and multiplied by 25.4 to give millimetres:
 * location, line space, text box and font height. The angle goes from degrees to radians. Scale
 * factors, italic angle and character gap are passed through unchanged. Alignment integers are
 * cast straight to the scanner's alignment enums. The conversion fills the shape's layout
 * properties, adds the text run and appends the shape to the caller's collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;

namespace WinMarkProConverter.Shapes
{
    class TextWM : IShape
    {
        private TextEntity textE;

        /// <summary>
        /// Stores the reference only. Every getter reads the entity at access time.
        /// </summary>
        public TextWM(TextEntity tE)
        {
            textE = tE;
        }

        #region Get Set methods

        public string Shape
        {
            get
            { return "Text"; }
        }
        public List<float> Location
        {
            get
            { return textE.Location; }
        }
        /// <summary>
        /// Passed to the scanner shape without unit conversion, unlike the length values.
        /// </summary>
        public float Italic_Angle
        {
            get
            { return textE.Italic_Angle; }
        }
        public float Angle
        {
            get
            { return textE.Angle; }
        }
        public float Line_Space
        {
            get
            { return textE.Line_Space; }
        }
        public TextLineSpaceStyle Line_Space_Style
        {
            get
            { return textE.Line_Space_Style; }
        }
        /// <summary>
        /// Index 0 is the width and index 1 is the height, as the conversion reads them.
        /// </summary>
        public List<float> Text_Box
        {
            get
            { return textE.Text_Box; }
        }
        public bool Is_Enable_Word_Wrapping
        {
            get
            { return textE.Is_Enable_Word_Wrapping; }
        }
        /// <summary>
        /// An integer that the conversion casts to TextHorizontalAlign, so its numbering must match
        /// that enum.
        /// </summary>
        public int Horizontal_Align
        {
            get
            { return textE.Horizontal_Align; }
        }
        public int Vertical_Align
        {
            get
            { return textE.Vertical_Align; }
        }
        public string Text
        {
            get
            { return textE.Text; }
        }
        public int Dot_Duration
        {
            get
            { return textE.Dot_Duration; }
        }
        public string Font_Name
        {
            get
            { return textE.Font_Name; }
        }
        public FontStyle Font_Style
        {
            get
            { return textE.Font_Style; }
        }
        public float Height
        {
            get
            { return textE.Height; }
        }
        public LaserProperties Laser_Properties
        {
            get
            { return textE.Laser_Properties; }
        }
        public List<float> Scale
        {
            get
            { return textE.Scale; }
        }
        public float Character_Gap
        {
            get
            { return textE.Character_Gap; }
        }
        public List<LinePattern> Hatch_Patterns
        {
            get { return textE.Hatch_Patterns; }
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// Location needs three elements, and Scale and Text_Box need two each, or indexing throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float inchTommConvFactor = 25.4f;
            TextShape textShape = new TextShape();
            // Degrees to radians, so 45 becomes about 0.7854.
            textShape.Angle = this.Angle  * ((float)Math.PI) / 180;
            // Passes the entity's value through as-is.
            textShape.DotDurationMicroseconds = this.Dot_Duration; 
            textShape.HorizontalAlign = (TextHorizontalAlign)this.Horizontal_Align; 
            // Italic angle is an angle, so the length factor does not apply.
            textShape.ItalicAngle = Italic_Angle; 
            // Reads the entity directly. This is the same value the Line_Space getter returns.
            textShape.LineSpace = textE.Line_Space * inchTommConvFactor;
            textShape.LineSpaceStyle = this.Line_Space_Style; 
            textShape.Location = new Point3D(this.Location[0] * inchTommConvFactor, this.Location[1] * inchTommConvFactor, this.Location[2] * inchTommConvFactor);
            // Scale factors are ratios, so the inch-to-mm factor does not apply.
            textShape.ScaleX = Scale[0]; 
            textShape.ScaleY = Scale[1]; 
            // A text box of [2, 0.5] inches becomes a width of 50.8 and a height of 12.7 mm.
            textShape.TextBoxHeight = this.Text_Box[1] * inchTommConvFactor;
            textShape.TextBoxWidth = this.Text_Box[0] * inchTommConvFactor; 
            textShape.VerticalAlign = (TextVerticalAlign)this.Vertical_Align;  
            textShape.WordWrap = this.Is_Enable_Word_Wrapping;

            // Height 0.25 inch becomes 6.35 mm. Character_Gap is passed without the 25.4 factor.
            textShape.AddText(this.Text, this.Font_Name, this.Font_Style, this.Height * inchTommConvFactor,
                                        Character_Gap);
            iShapeBase.Add(textShape);
        }
        #endregion
    }
}
