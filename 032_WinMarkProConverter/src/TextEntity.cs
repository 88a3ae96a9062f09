/*
 * Converts a text record from an archive into text-mark properties. ReadEntity reads the outline
 * points with Y negated and, for versions 2 to 4, a mirror flag and a 2x2 matrix. SaveProperties
 * stores named string values such as the caption, fonts, sizes and radius in private fields. After
 * the points, ReadEntity derives the angle, box and center and copies the fields into the public
 * properties through LoadTextProperties. It then calls CreateBoundaryBox, which measures the text
 * with the scanning library and turns the stored box into X and Y scale factors, with separate
 * rules for straight text (radius 0) and text on a circle. MultiText builds one path-text shape
 * per caption line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using WinMarkProConverter.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Util;
using WinMarkProConverter;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;
using System.Globalization;

namespace WinMarkProConverter
{
    class TextEntity : BaseMarkEntity, ICommand
    {
        #region SLO's variables
        /// <summary>
        /// Filled only by ReadEntity for versions 2 to 4: first the mirror flag, then the four
        /// matrix elements. Version 1 leaves them at 0.
        /// </summary>
        private int _m_bMirrored;
        private float _m_eM11;
        private float _m_eM12;
        private float _m_eM21;
        private float _m_eM22;
        #endregion

        #region:- Global Variables

        private string textCaption;
        private string strokeFont;
        private string trueTypeFont;
        private float textWidth;
        private float textHeight;
        private float lineSpacing;
        /// <summary>
        /// 0 means straight text. A positive radius lays text clockwise and a negative one
        /// counter-clockwise, which also negates the start angle in CreateBoundaryBox and Angle in
        /// ReadEntity.
        /// </summary>
        private float textRadius = 0;
        private float extraSpacing = 0;
        private List<Point3D> point3Dlist;
        private List<float> lowerPoint;
        /// <summary>
        /// 1 makes LoadTextProperties use the stroke font name picked by SelectOvfFont; any other
        /// value uses trueTypeFont.
        /// </summary>
        private int fontType;
        private float width;
        private float height;
        /// <summary>
        /// Number of caption lines after a trailing empty line is dropped; stays 0 until a
        /// non-empty TextCaption arrives.
        /// </summary>
        private int newLineCount;
        private int textJustfication;
        private float angle;
        private string ovfFontName;
        /// <summary>
        /// originalX and originalY keep the first read point, so ReadEntity can restore Location
        /// after FindAngle has replaced lowerPoint.
        /// </summary>
        private float originalX;
        private float originalY;
        private bool textBold;
        private bool textItalic;
        private bool textFilled;
        private List<float> centerOfShape;
        /// <summary>
        /// Both ratios start at 1 and are copied into Scale; CreateBoundaryBox recomputes them.
        /// </summary>
        private float heightRatio;
        private float widthRatio;
        /// <summary>
        /// Holds each caption line, and is filled only when the caption has more than one line.
        /// </summary>
        private List<string> multiLineText;

        private LaserProperties laserProp;
        #endregion

        #region:- Properties Decleration
        public string Shape { get; set; }
        public List<float> Location { get; set; }
        public float Italic_Angle { get; set; }
        public float Line_Space { get; set; }
        public TextLineSpaceStyle Line_Space_Style { get; set; }
        public List<float> Text_Box { get; set; }
        public bool Is_Enable_Word_Wrapping { get; set; }
        public int Horizontal_Align { get; set; }
        public int Vertical_Align { get; set; }
        public string Text { get; set; }
        public int Dot_Duration { get; set; }
        public string Font_Name { get; set; }
        public System.Drawing.FontStyle Font_Style { get; set; }
        public float Height { get; set; }
        public float Angle { get; set; }
        public LaserProperties Laser_Properties
        {
            get
            {
                return this.laserProp;
            }
        }
        public List<float> Scale { get; set; }
        public float Character_Gap { get; set; }
        public List<LinePattern> Hatch_Patterns { get; set; }

        public float Start_Offset
        {
            get
            {
                // Arc length along the circle where the text starts: the start angle 4.712389 rad
                // minus the text angle (converted from degrees), times abs(r), less half the text
                // width. Example: r 10, angle 0 and width 20 give 47.12 - 10 = 37.12, which is
                // below the 62.83 circumference, so 37.12 is returned. Only one circumference is
                // ever subtracted, and negative results are returned unchanged.
                float distance = (float)(Math.Abs(textRadius) * 2.0 * Math.PI);
                float startAngle = 4.712389f;
                float degreeValue = (float)(startAngle - (angle * Math.PI / 180));
                float queryTemp = (float)((degreeValue * Math.Abs(textRadius)) - (width / 2.0f));
                return queryTemp < distance ? queryTemp: (queryTemp- distance);
            }
        }

        /// <summary>
        /// The getter ignores Horizontal_Align and always reports 0.
        /// </summary>
        public int Align
        {
            get
            {
                return 0; // Left justified
            }
        }

        public int Direction
        {
            get
            {
                // 1 for a positive radius; 0 for a zero or negative one.
                return 
                    textRadius > 0 ? 1 : 0; 
            }
        }

        public IShape Path_Shape
        {
            get
            {
                // Builds a new circle on every read, centered on centerOfShape with radius
                // abs(textRadius) and sharing laserProp. centerOfShape is set in ReadEntity, so
                // read this property only after that.
                return new CircleWM(new ArcEntity(Math.Abs(textRadius), this.centerOfShape, this.laserProp));
            }
        }

        public float TextRadius
        {
            get
            {
                return textRadius;
            }
        }
        
        public int LineCount
        {
            get
            {
                return newLineCount;
            }
        }
        /// <summary>
        /// Get or set the center of the text path.
        /// </summary>
        public List<float> CenterOfShape
        {
            get
            {
                return centerOfShape;
            }
            set
            {
                this.centerOfShape = value;
            }
        }

        /// <summary>
        /// The array settings are plain auto-properties; SaveProperties in this class does not
        /// assign them.
        /// </summary>
        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }
        #endregion
        #region:- Constructors

        //Initialize all list
        public TextEntity()
        {
            // Text_Box and Scale stay null here. LoadTextProperties creates them and must run
            // before CreateBoundaryBox writes into them.
            this.point3Dlist = new List<Point3D>();
            this.lowerPoint = new List<float>();
            this.heightRatio = 1;
            this.widthRatio = 1;
            
            this.Shape = "text";
            // Location shares lowerPoint only until FindAngle hands out a new list; ReadEntity
            // reassigns Location afterwards.
            this.Location = this.lowerPoint;
            this.Italic_Angle = 0.00f;
            this.Line_Space = 0.00f;
            this.Line_Space_Style = TextLineSpaceStyle.Exactly;
            this.Is_Enable_Word_Wrapping = false;
            this.Vertical_Align = 1; // Base Line
            this.Dot_Duration = 1;

            laserProp = new LaserProperties();
            

        }
        #endregion
        
        private bool m_bMirrored
        {
            get {return System.Convert.ToBoolean(_m_bMirrored);}
        }
        private float m_eM11
        {
            get { return _m_eM11; }
        }
        private float m_eM12
        {
            get { return _m_eM12; }
        }
        private float m_eM21
        {
            get { return _m_eM21; }
        }
        private float m_eM22
        {
            get { return _m_eM22; }
        }

        /// <summary>
        /// Converts the given points into a 2D float list of all the points
        /// </summary>
        /// <param name="locationList"></param>
        /// <returns></returns>
        private List<List<float>> LocationList(List<Point3D> locationList)
        {

            // One [X, Y, Z] list per point, in input order; an empty input gives an empty result.
            List<List<float>> tempList = new List<List<float>>();
            for (int i = 0; i < locationList.Count; i++)
            {
                List<float> tempLocation = new List<float>();
                tempLocation.Add(locationList[i].X);
                tempLocation.Add(locationList[i].Y);
                tempLocation.Add(locationList[i].Z);
                tempList.Add(tempLocation);
            }

            return tempList;
        }

        private void SelectOvfFont(string strValue)
        {
            // Lower-cases the name first, so matching ignores case and strValue must not be null.
            // Some names share a file (litecom and complex, simple and simplex, both sans serif
            // spellings). bold maps to Arial instead of an .ovf file, and any unlisted name falls
            // back to SYMATH.ovf.
            switch (strValue.ToLower())
            {
                case "bold":
                    ovfFontName = "Arial";
                    break;
                case "european":
                    ovfFontName = "HELVETIC.ovf";
                    break;
                case "gothic":
                    ovfFontName = "GOTHICE.ovf";
                    break;
                case "litecom":
                    ovfFontName = "RCPLX100.ovf";
                    break;
                case "complex":
                    ovfFontName = "RCPLX100.ovf";
                    break;
                case "little":
                    ovfFontName = "OCR-A.ovf";
                    break;
                case "sansserif":
                case "sans serif":
                    ovfFontName = "romand.ovf";
                    break;
                case "script":
                    ovfFontName = "Scripts.ovf";
                    break;
                case "trip":
                    ovfFontName = "ROMANT.ovf";
                    break;
                case "tscr":
                    ovfFontName = "Italict.ovf";
                    break;
                case "simple":
                    ovfFontName = "Simplex.ovf";
                    break;
                case "simplex":
                    ovfFontName = "Simplex.ovf";
                    break;
                default:
                    ovfFontName = "SYMATH.ovf";
                    break;
            }
        }

        /// <summary>
        /// This method returns bounding box for straight text.But Not for Text along path.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private AlignedBoundingBox BoundingBoxOfStraightText(string text)
        {
            // Lays the text out left-aligned on the baseline with the current font, style, height,
            // gap and line spacing, and lets ScanShapeUtil.GetBoundingBox fill aabox. The text
            // radius plays no part.
            AlignedBoundingBox aabox = new AlignedBoundingBox();
            TextShape textShape = new TextShape();
            try
            {
                textShape.AddText(text, this.Font_Name, this.Font_Style, this.Height, this.Character_Gap);
            }
            catch (Exception ex)
            {
                // When AddText throws, a modal Yes/No box asks the user. Yes sets Font_Name to
                // Arial for this and all later measurements and retries; No passes the exception
                // on to the caller.
                string message = string.Format("{0} is not supported. Do you want to switch to Arial?",this.Font_Name);
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(message, "Warning", System.Windows.Forms.MessageBoxButtons.YesNo);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    this.Font_Name = "Arial";
                    textShape.AddText(text, this.Font_Name, this.Font_Style, this.Height, this.Character_Gap);
                }
                else throw ex;
            }

            textShape.HorizontalAlign = TextHorizontalAlign.Left;
            textShape.VerticalAlign = TextVerticalAlign.Baseline;
            textShape.LineSpace = this.Line_Space;
            textShape.LineSpaceStyle = this.Line_Space_Style;
            
            ScanShapeUtil.GetBoundingBox(textShape, aabox);
            return aabox;
        }

        /// <summary>
        /// To Calculate Height and width of Text Bounding Box and also scale factor for width and height.
        /// </summary>
        /// <param name="text"></param>
        private void CreateBoundaryBox(string text)
        {
            // Null, empty or whitespace-only text returns at once, leaving the ratios, Scale and
            // Text_Box untouched.
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrEmpty(text)) return;
            AlignedBoundingBox aabox = BoundingBoxOfStraightText(text);// this method is not taking care of text along path.
            if (this.textRadius == 0)
            {// For straight text only
                // Straight text: each ratio is the stored box divided by the measured box, with
                // the measured height counted once per line. Example: Text_Box [30, 5], a measured
                // 20 x 4 and one line give widthRatio 1.5 and heightRatio 1.25.
                this.widthRatio = Text_Box[0] / aabox.Width;
                this.heightRatio = Text_Box[1] / (aabox.Height * Math.Max(this.LineCount, 1));
            }
            else
            {
                AlignedBoundingBox textBoundingBox = new AlignedBoundingBox();

                // One full turn of the path; text wider than this is clamped to it.
                float textWidthToFit = (float)Math.Abs(2 * Math.PI * this.textRadius);
                float textWidth = 0.0f;
                if (aabox.Width >= textWidthToFit)
                {
                    // The text width is greater than total text path width.
                    textWidth = (float)(2 * Math.PI * this.textRadius);
                }
                else
                {
                    // The text width is less than total text path width.
                    textWidth = aabox.Width;
                }
                // With sweep t = textWidth / abs(r), this equals pi/2 + t/2. Example: r 10 and
                // textWidth 15.708 give t = pi/2 and a start angle of 3pi/4, about 2.356.
                float startAngle = (float)(Math.PI + ((textWidth / Math.Abs(this.textRadius) - Math.PI) / 2));
                //if Text will find-CCW and Positive sign else Negative
                startAngle = this.textRadius < 0 ? (-startAngle) : (startAngle);
                DynamicArcTextShape textShape = new DynamicArcTextShape();
                textShape.Align = ArcTextAlign.Left;
                textShape.Center.X = centerOfShape[0];
                textShape.Center.Y = centerOfShape[1];
                textShape.Center.Z = 0;
                textShape.CharacterGap = this.Character_Gap;
                // A positive radius lays the text clockwise, a negative one counter-clockwise.
                textShape.Clockwise = this.textRadius > 0 ? true : false;
                textShape.StartAngle = startAngle; // to put the text at the center of the path.
                
                textShape.FontName = this.Font_Name;
                textShape.Height = this.Height;
                textShape.Text = text;
                textShape.Radius = Math.Abs(this.textRadius);
                textShape.EvaluateVariableTags = true;
                ScanShapeUtil.GetBoundingBox(textShape, textBoundingBox);
                // The ratios first come from the measured arc box; one of the two corrections
                // below may then replace them.
                this.widthRatio = Text_Box[0] / textBoundingBox.Width;
                this.heightRatio = Text_Box[1] / textBoundingBox.Height;

                //For incorrect/smaller TextWidth value in the mrk file
                if (fontType == 1 && textRadius != 0)//OVF
                {
                    // this.textWidth is the TextWidth value from SaveProperties, not the local arc
                    // width above. Dividing it by the width of a single "0" glyph gives an extra X
                    // factor, and the Y factor becomes 1. Example: TextWidth 2 over a glyph width
                    // of 1.6 multiplies widthRatio by 1.25.
                    float scale = 1.0f;
                    AlignedBoundingBox aabox1 = new AlignedBoundingBox();
                    TextShape textShape1 = new TextShape();
                    textShape1.AddText("0", Font_Name, Font_Style, Height, Character_Gap);
                    textShape1.HorizontalAlign = TextHorizontalAlign.Left;
                    textShape1.VerticalAlign = TextVerticalAlign.Baseline;
                    ScanShapeUtil.GetBoundingBox(textShape1, aabox1);
                    scale = this.textWidth / aabox1.Width;
                    widthRatio *= scale;
                    heightRatio = 1;
                }
                else if (newLineCount > 1)//any font type
                {
                    // Multi-line text on a circle keeps its height unscaled.
                    heightRatio = 1;
                }

                // Uses the straight-text size times the final ratios and writes it back, so
                // Text_Box no longer holds the value read from the file.
                width = aabox.Width * widthRatio;
                height = aabox.Height * heightRatio;
                Text_Box[0] = width;
                Text_Box[1] = height;
            }
            //Scale values in X and Y direction...
            this.Scale[0] = widthRatio;
            this.Scale[1] = heightRatio;
        }

        /// <summary>
        /// To Load all Global Variables from text entity to class properties.
        /// </summary>
        private void LoadTextProperties()
        {
            // Creates new Text_Box and Scale lists on each call, replacing earlier ones. Scale
            // starts from the current ratios, which are 1 and 1 before any CreateBoundaryBox run.
            Text_Box = new List<float>() { width, height };
            Horizontal_Align = textJustfication;
            Text = textCaption;
            Font_Name = (fontType == 1) ? ovfFontName : trueTypeFont;
            // Bold and italic are ORed; Regular is 0 and adds nothing. Example: bold only gives
            // Bold, and both flags give Bold | Italic.
            this.Font_Style = ((textBold) ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular) | ((textItalic) ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular);
            Height = textHeight;
            Angle = angle;
            Scale = new List<float>() { widthRatio, heightRatio };
            Character_Gap = extraSpacing;
            Location = lowerPoint;
            Line_Space = lineSpacing;
        }

        private int FindDominantLength()
        {
            // Index of the longest caption line among the first newLineCount entries. Ties go to
            // the later line because the test is !(a > b). Example: lengths 3, 5, 5 give index 2.
            int maxIndex = 0;
            for (int i = 1; i < newLineCount; i++)
            {
                if (!(multiLineText[maxIndex].Length > multiLineText[i].Length))
                {
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        #region:- Method Implementation
        public MagicNumber CommandType
        {
            get { return MagicNumber.TextMagicNumber; }
        }
        public void ReadEntity(Archive ar, ICommand iC, ref GlobalLaserProperties commonProp)
        {
            // Reads the sub-version for the text magic number, then the point count. Versions 1 to
            // 4 each read point 0 into originalX and originalY, so the count must be at least one.
            int version = ReadSubVersion(ar, MagicNumber.TextMagicNumber);
            int listCount;
            ar.Read(out listCount);

            float X;
            float Y;
            float Z;
            switch (version)
            {

                case 1:
                    for (int i = 0; i < listCount; ++i)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        // Y is negated on every point; versions 1 to 3 carry no Z and use 0.
                        this.point3Dlist.Add(new Point3D(X, -Y, 0));
                    }
                    originalX = this.point3Dlist[0].X;
                    originalY = this.point3Dlist[0].Y;
                    break;
                case 2:
                case 3:
                    for (int i = 0; i < listCount; ++i)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        this.point3Dlist.Add(new Point3D(X, -Y, 0));
                    }
                    // Version 1 leaves centerOfShape unset here; FindCenter assigns it below for
                    // every version.
                    this.centerOfShape = new List<float>();
                    originalX = this.point3Dlist[0].X;
                    originalY = this.point3Dlist[0].Y;
                    // The mirror flag and the four matrix elements follow the points directly and
                    // must be read in this order to stay aligned with the archive.
                    ar.Read(out _m_bMirrored);
                    ar.Read(out _m_eM11);
                    ar.Read(out _m_eM12);
                    ar.Read(out _m_eM21);
                    ar.Read(out _m_eM22);
                    break;
                case 4:
                    for (int i = 0; i < listCount; ++i)
                    {
                        ar.Read(out X);
                        ar.Read(out Y);
                        ar.Read(out Z);
                        this.point3Dlist.Add(new Point3D(X, -Y, Z));
                    }
                    this.centerOfShape = new List<float>();
                    originalX = this.point3Dlist[0].X;
                    originalY = this.point3Dlist[0].Y;
                    ar.Read(out _m_bMirrored);
                    ar.Read(out _m_eM11);
                    ar.Read(out _m_eM12);
                    ar.Read(out _m_eM21);
                    ar.Read(out _m_eM22);
                    break;
            }
            // textRadius, newLineCount, textHeight and the font fields used from here on are set
            // only through SaveProperties, so they must hold their values by this point.
            ReadPropertyList(ar, iC, laserProp, ref commonProp);

            // FindAngle replaces lowerPoint, width and height through its out parameters and
            // returns the text angle.
            this.angle = FindAngle(ref point3Dlist, out lowerPoint, out width, out height);
            // Must come before CreateBoundaryBox, because it creates Text_Box and Scale.
            LoadTextProperties();
            // Multi-line text uses the box height from FindAngle; single-line text uses the
            // TextHeight value.
            float boxHeight = (newLineCount > 1) ? height : textHeight;
            centerOfShape = FindCenter(point3Dlist, textRadius, boxHeight, angle);
            // For counter-clockwise text the public Angle is negated, while the private angle
            // keeps its sign for Start_Offset.
            if (textRadius < 0)
                Angle = -angle;
            if (newLineCount > 1)
            {
                // The longest line drives the box, and the stored height loses one Line_Space for
                // each line before it. Example: height 12, Line_Space 2 and the longest line at
                // index 1 give Text_Box[1] = 10.
                int maxListIndex = FindDominantLength();
                Text_Box[1] = height - (Line_Space * maxListIndex);
                CreateBoundaryBox(multiLineText[maxListIndex]);
            }
            else
            {
                CreateBoundaryBox(textCaption);
            }
            // lowerPoint is refilled in place with the first read point and Z 0, undoing
            // FindAngle's value; Location then refers to this list.
            lowerPoint.Clear();
            lowerPoint.Add(originalX);
            lowerPoint.Add(originalY);
            lowerPoint.Add(0);
            this.Location = lowerPoint;
        }

        /// <summary>
        /// Set all Global Variables from Text Entity.
        /// </summary>
        /// <param name="strProp"></param>
        /// <param name="strValue"></param>
        public void SaveProperties(string strProp, string strValue)
        {
            // Listed keys with empty cases and any unknown key are ignored. Numbers use the
            // invariant culture, so '.' is the decimal separator on any machine.
            switch (strProp)
            {
                case "TextCaption":
                    if (string.IsNullOrEmpty(strValue))
                    {
                        // An empty caption becomes the literal text NULL and leaves newLineCount
                        // and multiLineText unchanged.
                        textCaption = "NULL";
                        break;
                    }
                    textCaption = strValue;
                    // Counts the '\n'-separated segments, then collects them. Example: "AB\nC\n"
                    // splits into 3, and the loop keeps "AB" and "C" and drops the empty last
                    // segment, leaving newLineCount 2.
                    newLineCount = textCaption.Split('\n').Length;
                    if (newLineCount > 1)
                    {
                        multiLineText = new List<string>();
                        int startIndex = 0;
                        int endIndex = -1;
                        while (true)
                        {
                            startIndex = endIndex + 1;
                            // Only '\n' breaks lines, so a '\r' before it stays at the end of the
                            // line. Empty middle lines are kept.
                            endIndex = textCaption.IndexOf("\n", startIndex);
                            if (endIndex == -1)
                            {//last string
                                string lastString = textCaption.Substring(startIndex, ((textCaption.Length) - startIndex));
                                if (string.IsNullOrEmpty(lastString))
                                {
                                    newLineCount--;
                                    break;
                                }
                                multiLineText.Add(lastString);
                                break;
                            }
                            multiLineText.Add(textCaption.Substring(startIndex, endIndex - startIndex));
                        }
                    }
                    break;

                case "FontType":
                    // Must parse as a 16-bit integer. Its order relative to StrokeFont and
                    // TrueTypeFont does not matter, since LoadTextProperties picks the font name
                    // later.
                    fontType = System.Convert.ToInt16(strValue);
                    break;

                case "StrokeFont":
                    strokeFont = strValue;
                    SelectOvfFont(strValue);
                    break;

                case "TrueTypeFont":
                    trueTypeFont = strValue;
                    break;

                case "OpenTypeFont":
                    break;

                case "TextWidth":
                    textWidth = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "TextBold":
                    // Flags arrive as integers: 0 is false and any other number is true. Text such
                    // as true makes ToInt16 throw.
                    textBold = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    break;

                case "TextItalics":
                    textItalic = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    break;

                case "TextFilled":
                    textFilled = System.Convert.ToBoolean(System.Convert.ToInt16(strValue));
                    // A filled text gets one default LinePattern as its hatch; 0 leaves
                    // Hatch_Patterns as it was.
                    if (textFilled)
                    {
                        this.Hatch_Patterns = new List<LinePattern>();
                        this.Hatch_Patterns.Add(new LinePattern());
                    }
                    break;

                case "FontResolution":
                    break;

                case "TextOutlineFilled":
                    break;

                case "TextOutlinePower":
                    break;

                case "TextJustification":
                    textJustfication = System.Convert.ToInt16(strValue);
                    // Also writes Horizontal_Align at once; LoadTextProperties writes it again
                    // from the same field.
                    Horizontal_Align = textJustfication;
                    break;
                    
                case "TextHeight":
                    textHeight = float.Parse(strValue, CultureInfo.InvariantCulture);
                    this.Height = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "LineSpacing":
                    lineSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "ExtraCharSpacing":
                    extraSpacing = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "TextCurveDetail":
                    break;

                case "TextRadius":
                    textRadius = float.Parse(strValue, CultureInfo.InvariantCulture);
                    break;

                case "TrueTypeScaleFactor":
                    break;
            }
        }

        /// <summary>
        /// Will create Multiple Text objects for multiline text entity as there is a issue to handle in FreeList.
        /// </summary>
        /// <param name="textEnity"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public IShape MultiText(TextEntity textEnity, int index)
        {
            TextEntity obj = new TextEntity();
            obj = textEnity.DeepCopy();
            obj.Text = this.multiLineText[index-1];
            // obj.Text_Box is the same list as this.Text_Box, so the width written below also
            // changes this entity's box.
            obj.Text_Box = this.Text_Box;
            obj.textRadius = textRadius + ((newLineCount-index) * Line_Space);
            AlignedBoundingBox aabox = BoundingBoxOfStraightText(obj.Text);
            // Line width is the straight-text width of this line times this entity's X scale.
            obj.Text_Box[0] = (aabox.Width * this.Scale[0]);
            PathTextWM path = new PathTextWM(obj);
            return path;
        }

        /// <summary>
        /// To Create new text entity object with same properties 
        /// </summary>
        /// <returns></returns>
        public TextEntity DeepCopy()
        {
            // MemberwiseClone copies field values, so list and object fields such as Location,
            // CenterOfShape, Text_Box, Scale and laserProp refer to the same instances in both
            // entities.
            TextEntity other = (TextEntity)base.MemberwiseClone();
            this.Location.CopyTo(other.Location.ToArray());
            this.CenterOfShape.CopyTo(other.CenterOfShape.ToArray());
            return other;
        }
        #endregion

    }
}
