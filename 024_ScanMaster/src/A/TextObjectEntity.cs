/*
 * Reads a text mark object and turns it into the layout values that a marking shape needs. Two
 * separate sets of fields are filled along two paths. On the first path, SetEntityProperties sets
 * the defaults and creates the lists. Save_Text_Object_Format stores named string properties into
 * the source fields. Load_Text_Object_Format reads the point outline from the archive, derives the
 * rotation, box, location and centre, and copies everything into the public layout properties.
 * Create_Shape_From_String then builds one shape per text line. On the second path, ReadEntity and
 * LoadShapeSpecificProperties fill the privately set properties, such as M11 to M22 and
 * TextCaption onward. Every member follows the same pattern: it catches any exception, hands the
 * exception and its values to a QPK call, and rethrows it.
 */
using Archive = WinMarkProConverter.Archive;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace A
{
    /// <summary>
    /// Implements ICommand on top of BaseMarkEntity. CommandType reports WINMXO, the same magic
    /// number that Load_Text_Object_Format passes to ReadSubVersion. ReadEntity checks WINMSO
    /// instead.
    /// </summary>
    internal class TextObjectEntity : BaseMarkEntity, ICommand
    {
        #region param
        /// <summary>
        /// The raw mirror flag and 2x2 matrix are read straight into these fields with ar.Read(out
        /// ...) by Load_Text_Object_Format, for archive versions 2 to 4 only. They are exposed only
        /// through the private m_bMirrored and m_eM aliases, not through Mirrored or M11 to M22.
        /// </summary>
        private int mirroredValue;
        private float matrix11;
        private float matrix12;
        private float matrix21;
        private float matrix22;
        /// <summary>
        /// Source fields with the "source" prefix hold the raw values taken from
        /// Save_Text_Object_Format. SetCreateTextObjectProperties later copies them into the public
        /// layout properties.
        /// </summary>
        private string sourceText;
        private string sourceStrokeFont;
        private string sourceTrueTypeFont;
        private float sourceTextWidth;
        private float sourceTextHeight;
        private float sourceLineSpacing;
        /// <summary>
        /// Outline points read by Load_Text_Object_Format, with Y negated on the way in. The list
        /// is created by SetEntityProperties, so it is null until that method has run.
        /// </summary>
        private List<Point3D> points;
        /// <summary>
        /// Location list filled through FindAngle's out parameter. Location is given this same
        /// reference, so clearing and refilling it later also changes what Location returns.
        /// </summary>
        private List<float> locationPoint;
        private int sourceFontType;
        /// <summary>
        /// Radius of the text path. Its sign chooses Direction and whether Angle is negated. Its
        /// absolute value feeds Start_Offset and Path_Shape.
        /// </summary>
        private float sourceRadius;
        private float sourceCharSpacing;
        /// <summary>
        /// Box size produced by FindAngle. It feeds Text_Box, Start_Offset and the box height
        /// chosen for FindCenter.
        /// </summary>
        private float boxWidth;
        private float boxHeight;
        /// <summary>
        /// Number of pieces found in the text by Save_Text_Object_Format. It is reduced by one when
        /// the final piece is empty, and it bounds the scans in m_iLongestLines.
        /// </summary>
        private int lineCount;
        private int sourceJustification;
        /// <summary>
        /// Angle returned by FindAngle. It becomes Angle, or its negation when the radius is below
        /// the ROK.esw(36451) threshold.
        /// </summary>
        private float rotation;
        /// <summary>
        /// Display stroke-font name mapped from the source stroke font by SetStrokeFontName. It is
        /// used as Font_Name when the font type matches ROK.A(36363).
        /// </summary>
        private string strokeFontName;
        /// <summary>
        /// First point's X and Y, taken when the archive is version 2 to 4. They become the first
        /// two entries of the final location.
        /// </summary>
        private float startX;
        private float startY;
        /// <summary>
        /// Style flags parsed from "0"/"1"-style integers. Any non-zero value counts as true, and
        /// bold overrides italic when the font style is built.
        /// </summary>
        private bool isBold;
        private bool isItalic;
        private bool isFilled;
        /// <summary>
        /// Centre of the text arc. It is computed by FindCenter in Load_Text_Object_Format and
        /// passed to the arc inside Path_Shape. It stays null before a load.
        /// </summary>
        private List<float> center;
        /// <summary>
        /// Default scale factors set by SetEntityProperties. SetCreateTextObjectProperties packs
        /// them into a new Scale list in X, Y order.
        /// </summary>
        private float scaleY;
        private float scaleX;
        /// <summary>
        /// Individual text lines split out by Save_Text_Object_Format. The list is only created
        /// when the text has more pieces than the ROK.A(36643) threshold.
        /// </summary>
        private List<string> lines;
        /// <summary>
        /// Laser settings object. It is replaced by SetEntityProperties, filled through
        /// ReadPropertyList, and shared by reference with the arc that Path_Shape builds.
        /// </summary>
        private LaserProperties laserProperties;
        /// <summary>
        /// Backing fields for the public layout properties, such as Shape, Location, Text_Box and
        /// Font_Name, that a shape consumer reads.
        /// </summary>
        private string shape;
        private List<float> location;
        private float italicAngle;
        private float lineSpace;
        private TextLineSpaceStyle lineSpaceStyle;
        private List<float> textBox;
        private bool wordWrapping;
        private int horizontalAlign;
        private int verticalAlign;
        private string text;
        private int dotDuration;
        private string fontName;
        private FontStyle fontStyle;
        private float height;
        private float angle;
        private List<float> scale;
        private float characterGap;
        private List<WinMarkProConverter.Tools.LinePattern> hatchPatterns;
        /// <summary>
        /// Backing fields for Mirrored, M11 to M22 and VertexList. ReadEntity writes them for its
        /// own archive format, separately from the matrix fields above.
        /// </summary>
        private bool mirrored;
        private float m11;
        private float m12;
        private float m21;
        private float m22;
        private List<Point3D> vertexList;
        /// <summary>
        /// Backing fields for the private-set properties. LoadShapeSpecificProperties fills them
        /// from string key/value pairs, and nothing else in this class reads them.
        /// </summary>
        private string textCaption;
        private int fontType;
        private string strokeFont;
        private string trueTypeFont;
        private string openTypeFont;
        private float textWidth;
        private int textBold;
        private int textItalics;
        private int textFilled;
        private int textOutlineFilled;
        private float fontResolution;
        private float textOutlinePower;
        private int textJustification;
        private float textHeight;
        private float lineSpacing;
        private float extraCharSpacing;
        private float textCurveDetail;
        private float textRadius;
        private float trueTypeScaleFactor;
        private int markObject;
        private float offVectorResolution;
        private float resolution;
        private int biDirectionalRaster;
        private int rasterScanDir;
        private float objectLeftPos;
        private float objectRightPos;
        private float objectTopPos;
        private float objectBottomPos;
        private float tag1;
        private float tag2;
        private float tag3;
        private float tag4;
        private int spotMarkingStyle;
        private float spotMarkDuration;
        private float lensSpotSize;
        private int arrayRows;
        private int arrayColumns;
        private float columnSpacing;
        private float rowSpacing;
        private int showArrayShape;
        private int markArrayShape;
        private float arrayAngle;
        private int autoTextType;
        private int autoTextWithinArray;
        private int autoTextFileWrap;
        private int fixedToPosition;
        private int autotextWithoutMarking;
        private int fromEntity;
        private int executeAutoTextWhen;
        private string assignUIDFormat;
        private string assignDateFormat;
        private string shiftCodes;
        private int timeOffsetDays;
        private int timeOffsetHours;
        private int timeOffsetMinutes;
        private string serialNumberMask;
        private int serialNumberDelta;
        private int serialPieceStep;
        private int hexadecimalCount;
        private int askStartingSerial;
        private int saveLastSerial;
        private int databaseSource;
        private int databaseTable;
        private int databaseColumn;
        private int databaseSortColumn;
        private int databaseSortOrder;
        private int databaseStartRow;
        private int saveLastStartRow;
        private string saveLastStartRowName;
        private string saveSerialName;
        private string currentSavedValue;
        private int snInterval;
        private int snMonth;
        private int snDay;
        private int snWeek;
        private int snHour;
        private int snMin;
        private string textSourceFilename;
        private string textFromComPort;
        private int comPortTimeout;
        private int comPortClose;
        private string textUserPrompt;
        private int invertFilledText;
        private float invertedTextBorder;
        /// <summary>
        /// Array display and mark flags kept as booleans, separate from the integer ShowArrayShape
        /// and MarkArrayShape values.
        /// </summary>
        private bool showArray;
        private bool markArray;

        #endregion

        /// <summary>
        /// The constructor only prepares VertexList. The point and location lists and the laser
        /// properties wait for SetEntityProperties.
        /// </summary>
        public TextObjectEntity()
        {
            // ReadEntity appends to VertexList without checking it, so the list must exist from
            // construction. A second ReadEntity on the same instance adds to the vertices it
            // already holds.
            this.VertexList = new List<Point3D>();
        }

        #region Entity

        /// <summary>
        /// Sets the working lists and default layout values. It must run before
        /// Load_Text_Object_Format, which adds to points and passes laserProperties to
        /// ReadPropertyList. Calling it again discards any loaded points and the laser settings.
        /// </summary>
        public void SetEntityProperties()
        {
            try
            {
                // A fresh points list; without it, the point loops in Load_Text_Object_Format
                // would throw NullReferenceException on the first Add.
                this.points = new List<Point3D>();
                this.locationPoint = new List<float>();
                // scaleY and scaleX are stored here but only reach Scale when
                // SetCreateTextObjectProperties runs during a load.
                this.scaleY = ROK.esw(36203);
                this.scaleX = ROK.esw(36207);
                this.Shape = "Text";
                // Location and locationPoint become one shared list from this point on, until
                // FindAngle hands back a new locationPoint.
                this.Location = this.locationPoint;
                this.Italic_Angle = ROK.esw(36211);
                // This default is overwritten by sourceLineSpacing when
                // SetCreateTextObjectProperties runs, so Load_Text_Object_Format's later
                // Line_Space math uses the source value.
                this.Line_Space = ROK.esw(36215);
                // The integer from ROK.A is cast straight to TextLineSpaceStyle with no range
                // check, so any value, including one outside the enum, is stored as is.
                this.Line_Space_Style = (TextLineSpaceStyle)ROK.A(36219);
                // An integer flag is converted to a bool here: any non-zero value turns word
                // wrapping on.
                this.Is_Enable_Word_Wrapping = ROK.A(36223) != 0;
                this.Vertical_Align = ROK.A(36227);
                this.Dot_Duration = ROK.A(36231);
                // A new LaserProperties replaces any earlier one, so properties read before this
                // call are lost.
                this.laserProperties = new LaserProperties();
            }
            catch (Exception ex)
            {
                // Same catch pattern as every member: QPK receives the exception and context, then
                // throw rethrows the exception with its original stack trace.
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Set to "Text" by SetEntityProperties. Like every accessor here, both get and set wrap
        /// the field access in a try/catch that calls QPK with the exception and value, then
        /// rethrows.
        /// </summary>
        public string Shape
        {
            get
            {
                try
                {
                    return this.shape;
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
                    this.shape = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the list reference itself, not a copy. After a load it is the same list as
        /// locationPoint, holding startX, startY and a third value from ROK.esw(36463).
        /// </summary>
        public List<float> Location
        {
            get
            {
                try
                {
                    return this.location;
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
                    this.location = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set only by SetEntityProperties from a ROK default; nothing else in this class changes
        /// it.
        /// </summary>
        public float Italic_Angle
        {
            get
            {
                try
                {
                    return this.italicAngle;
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
                    this.italicAngle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a ROK default first, then sourceLineSpacing during a load. Load_Text_Object_Format
        /// and Create_Shape_From_String both multiply it by line counts.
        /// </summary>
        public float Line_Space
        {
            get
            {
                try
                {
                    return this.lineSpace;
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
                    this.lineSpace = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds whatever value was cast from ROK.A(36219) in SetEntityProperties.
        /// </summary>
        public TextLineSpaceStyle Line_Space_Style
        {
            get
            {
                try
                {
                    return this.lineSpaceStyle;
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
                    this.lineSpaceStyle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Two-entry list of boxWidth and boxHeight, built by SetCreateTextObjectProperties. For
        /// multi-line text, the entry at index ROK.A(36459) is overwritten after the build.
        /// Create_Shape_From_String gives clones this same list reference.
        /// </summary>
        public List<float> Text_Box
        {
            get
            {
                try
                {
                    return this.textBox;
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
                    this.textBox = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set from a non-zero test in SetEntityProperties.
        /// </summary>
        public bool Is_Enable_Word_Wrapping
        {
            get
            {
                try
                {
                    return this.wordWrapping;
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
                    this.wordWrapping = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Written both by the justification key in Save_Text_Object_Format and by
        /// SetCreateTextObjectProperties from sourceJustification. The later of the two wins.
        /// </summary>
        public int Horizontal_Align
        {
            get
            {
                try
                {
                    return this.horizontalAlign;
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
                    this.horizontalAlign = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set from ROK.A(36227) in SetEntityProperties only.
        /// </summary>
        public int Vertical_Align
        {
            get
            {
                try
                {
                    return this.verticalAlign;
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
                    this.verticalAlign = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Full source text after a load. Create_Shape_From_String overwrites it on each clone with
        /// that clone's single line.
        /// </summary>
        public string Text
        {
            get
            {
                try
                {
                    return this.text;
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
                    this.text = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set from ROK.A(36231) in SetEntityProperties only.
        /// </summary>
        public int Dot_Duration
        {
            get
            {
                try
                {
                    return this.dotDuration;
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
                    this.dotDuration = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Either the mapped stroke-font name or the raw TrueType font name, depending on
        /// sourceFontType; see SetCreateTextObjectProperties.
        /// </summary>
        public string Font_Name
        {
            get
            {
                try
                {
                    return this.fontName;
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
                    this.fontName = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Only Regular, Italic or Bold are ever assigned; bold and italic together still yield
        /// Bold.
        /// </summary>
        public FontStyle Font_Style
        {
            get
            {
                try
                {
                    return this.fontStyle;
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
                    this.fontStyle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Written by the height key in Save_Text_Object_Format, then again from sourceTextHeight
        /// during a load. Both use the same parsed value.
        /// </summary>
        public float Height
        {
            get
            {
                try
                {
                    return this.height;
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
                    this.height = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Rotation from FindAngle, negated afterwards when sourceRadius is below the
        /// ROK.esw(36451) threshold.
        /// </summary>
        public float Angle
        {
            get
            {
                try
                {
                    return this.angle;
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
                    this.angle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Read-only. The object behind it is created in SetEntityProperties, so this returns null
        /// before that call.
        /// </summary>
        public LaserProperties Laser_Properties
        {
            get
            {
                try
                {
                    return this.laserProperties;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Rebuilt as a new two-entry list, scaleX then scaleY, on each
        /// SetCreateTextObjectProperties call.
        /// </summary>
        public List<float> Scale
        {
            get
            {
                try
                {
                    return this.scale;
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
                    this.scale = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Copied from sourceCharSpacing during a load.
        /// </summary>
        public float Character_Gap
        {
            get
            {
                try
                {
                    return this.characterGap;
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
                    this.characterGap = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set to a new list holding one default LinePattern when the filled key parses to a
        /// non-zero value. A zero value leaves any earlier list untouched.
        /// </summary>
        public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
        {
            get
            {
                try
                {
                    return this.hatchPatterns;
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
                    this.hatchPatterns = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Offset along the text arc, derived from the radius magnitude, the rotation and the box
        /// width. Each read recomputes it from the current fields, so it is only meaningful after a
        /// load.
        /// </summary>
        public float Start_Offset
        {
            get
            {
                var a = default(float);
                var b = default(float);
                try
                {
                    // a scales the radius magnitude by two ROK constants; a negative radius gives
                    // the same a as a positive one.
                    a = (float)(Math.Abs(this.sourceRadius) * ROK.esw(36235) * ROK.esx(36239));
                    // b subtracts the rotation's scaled share from a ROK base, multiplies the
                    // result by the radius magnitude, then takes off the box width divided by a
                    // ROK divisor.
                    b = (float)((float)(ROK.esw(36247) - this.rotation * ROK.esx(36251) / ROK.esx(36259)) * Math.Abs(this.sourceRadius) - this.boxWidth / ROK.esw(36267));
                    // Returns b as is when it is below a, otherwise b minus a. For example, a=10
                    // and b=4 returns 4, while a=10 and b=25 returns 15.
                    return b < a ? b : b - a;
                }
                catch (Exception ex)
                {
                    // Both partial results go to QPK, so a failure during the arithmetic can be
                    // inspected with the values it had reached.
                    QPK.B(ex, this, a, b);
                    throw;
                }
            }
        }
        /// <summary>
        /// Always the fixed value from ROK.A(36271), whatever the fields hold.
        /// </summary>
        public int Align
        {
            get
            {
                try
                {
                    return ROK.A(36271);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Chooses between two ROK integers by comparing the signed radius with a ROK threshold, so
        /// the text direction follows the radius sign.
        /// </summary>
        public int Direction
        {
            get
            {
                try
                {
                    // A radius above ROK.esw(36275) gives ROK.A(36283); any other radius,
                    // including one equal to the threshold, gives ROK.A(36279).
                    return this.sourceRadius > ROK.esw(36275) ? ROK.A(36283) : ROK.A(36279);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a new circle-shaped path on each read. Callers get a different object every time,
        /// but the centre list and laser properties are shared by reference.
        /// </summary>
        public IShape Path_Shape
        {
            get
            {
                try
                {
                    // Uses the absolute radius, so negative and positive radii describe the same
                    // circle. center is null until Load_Text_Object_Format has run FindCenter.
                    return new CircleWMShape(new ScanMaster.ViewModel.WinMarkProConverter.ArcEntity(Math.Abs(this.sourceRadius), this.center, this.laserProperties));
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean on an int yields true for any non-zero mirror flag read from the
        /// archive.
        /// </summary>
        private bool m_bMirrored => Convert.ToBoolean(this.mirroredValue);
        /// <summary>
        /// Read-only aliases over the matrix values read by Load_Text_Object_Format, kept apart
        /// from the public M11 to M22 filled by ReadEntity.
        /// </summary>
        private float m_eM11 => this.matrix11;
        private float m_eM12 => this.matrix12;
        private float m_eM21 => this.matrix21;
        private float m_eM22 => this.matrix22;

        /// <summary>
        /// Turns each point into a three-entry row in X, Y, Z order, keeping the source order. For
        /// example, points (1,2,3) and (4,5,6) become [[1,2,3],[4,5,6]]. An empty list gives an
        /// empty result, and a null list throws at source.Count.
        /// </summary>
        private List<List<float>> TransPoint3DParamss(List<Point3D> source)
        {
            var result = default(List<List<float>>);
            var index = default(int);
            var row = default(List<float>);
            try
            {
                result = new List<List<float>>();
                // The index starts at 0 and advances by 1 through Int16 conversions of literal
                // strings, which simply give those numbers.
                index = Convert.ToInt16("0");

                // One new row per point; the rows are independent lists, so editing one does not
                // affect the others.
                while (index < source.Count)
                {
                    row = new List<float>();
                    row.Add(source[index].X);
                    row.Add(source[index].Y);
                    row.Add(source[index].Z);
                    result.Add(row);
                    index += Convert.ToInt16("1");
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, source, result, index, row);
                throw;
            }
        }

        /// <summary>
        /// Maps a stroke-font name to the display name stored in strokeFontName through a fixed
        /// chain of comparisons. Several different inputs share one output, and any name not in the
        /// chain falls to the final default. A null argument throws at ToLower.
        /// </summary>
        private void SetStrokeFontName(string strokeFontValue)
        {
            var lowered = default(string);
            try
            {
                // ToLower uses the current culture, so the input is matched case-insensitively
                // against lower-case keys; the original spelling is kept separately in
                // sourceStrokeFont.
                lowered = strokeFontValue.ToLower();
                // The first matching comparison wins and ends the chain. Adding a key means adding
                // a branch before the final else, or it will never be reached.
                if (lowered == QOK.A(182528))
                    this.strokeFontName = QOK.A(113632);
                else if (lowered == QOK.A(182537))
                    this.strokeFontName = QOK.A(182709);
                else if (lowered == QOK.A(182554))
                    this.strokeFontName = QOK.A(182734);
                else if (lowered == QOK.A(182567))
                    this.strokeFontName = QOK.A(182757);
                else if (lowered == QOK.A(182582))
                    this.strokeFontName = QOK.A(182757);
                else if (lowered == QOK.A(182597))
                    this.strokeFontName = QOK.A(182782);
                else if (lowered == QOK.A(182610))
                    this.strokeFontName = QOK.A(182801);
                else if (lowered == QOK.A(182629))
                    this.strokeFontName = QOK.A(182801);
                else if (lowered == QOK.A(182650))
                    this.strokeFontName = QOK.A(182822);
                else if (lowered == QOK.A(182663))
                    this.strokeFontName = QOK.A(182845);
                else if (lowered == QOK.A(182672))
                    this.strokeFontName = QOK.A(182866);
                else if (lowered == QOK.A(182681))
                    this.strokeFontName = QOK.A(182889);
                else if (lowered == QOK.A(182694))
                    this.strokeFontName = QOK.A(182889);
                else
                    this.strokeFontName = QOK.A(182912);
            }
            catch (Exception ex)
            {
                // Both the original and the lowered name go to QPK, so a failure during the
                // comparison chain keeps both for inspection.
                QPK.B(ex, this, strokeFontValue, lowered);
                throw;
            }
        }

        private void SetAutoPlacementOrientation(string value)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, value);
                throw;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Copies the loaded source values and the geometry from FindAngle into the public layout
        /// properties. It has to run after FindAngle has filled boxWidth, boxHeight, rotation and
        /// locationPoint, and after the source fields are set, or it copies stale or default
        /// values.
        /// </summary>
        private void SetCreateTextObjectProperties()
        {
            try
            {
                // Builds a new two-entry list on every call, width first, so earlier Text_Box
                // references are no longer updated.
                this.Text_Box = new List<float>()
                {
          this.boxWidth,
          this.boxHeight
        };
                // Overwrites any Horizontal_Align set directly by Save_Text_Object_Format with the
                // stored justification value.
                this.Horizontal_Align = this.sourceJustification;
                this.Text = this.sourceText;
                // When sourceFontType equals ROK.A(36363), the name mapped by SetStrokeFontName is
                // used; any other type uses the TrueType font name.
                this.Font_Name = this.sourceFontType == ROK.A(36363) ? this.strokeFontName : this.sourceTrueTypeFont;
                FontStyle fontStyle;
                // Bold takes priority. Bold alone or bold with italic gives Bold, italic alone
                // gives Italic, and neither gives Regular.
                if (!this.isBold)
                    fontStyle = this.isItalic ? FontStyle.Italic : FontStyle.Regular;
                else
                    fontStyle = FontStyle.Bold;
                this.Font_Style = fontStyle;
                this.Height = this.sourceTextHeight;
                this.Angle = this.rotation;
                // The scale is packed in X, Y order, although scaleY is assigned before scaleX in
                // SetEntityProperties.
                this.Scale = new List<float>()
        {
          this.scaleX,
          this.scaleY
        };
                this.Character_Gap = this.sourceCharSpacing;
                // Shares the locationPoint reference again, so the clear-and-refill at the end of
                // the load shows through Location.
                this.Location = this.locationPoint;
                this.Line_Space = this.sourceLineSpacing;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Returns the index of the longest of the first lineCount lines, with ties going to the
        /// later line. For example, lines "ab", "xyz", "abc" give 1 at the second step, then 2,
        /// since 3 is less than or equal to 3. Lines must hold at least lineCount entries. A
        /// lineCount of 1 or less returns 0 without reading any line.
        /// </summary>
        private int m_iLongestLines()
        {
            var longest = default(int);
            var index = default(int);
            try
            {
                longest = Convert.ToInt16("0");
                index = Convert.ToInt16("1");

                while (index < this.lineCount)
                {
                    // The comparison uses <=, so an equal length moves the result to the later
                    // line.
                    if (this.lines[longest].Length <= this.lines[index].Length)
                        longest = index;
                    index += Convert.ToInt16("1");
                }

                return longest;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, longest, index);
                throw;
            }
        }

        /// <summary>
        /// Reads a text object's outline and derives its placement. It reads the version and point
        /// count, then version-specific points and matrix, then the property list. It then computes
        /// rotation, box, location and centre, and publishes them. It needs SetEntityProperties
        /// first and relies on the source fields filled by Save_Text_Object_Format, such as
        /// sourceRadius, lineCount and lines.
        /// </summary>
        public void Load_Text_Object_Format(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            var version = default(int);
            var count = default(int);
            var x = default(float);
            var y = default(float);
            var z = default(float);
            var boxSize = default(float);
            var first = default(int);
            var second = default(int);
            var third = default(int);
            var longest = default(int);
            try
            {
                // The subversion is checked against WINMXO, the same value CommandType reports.
                version = this.ReadSubVersion(ar, MagicNumber.WINMXO);
                // The point count comes before the points for every version. Versions outside 1 to
                // 4 read this count but no points.
                ar.Read(out count);
                // The switch is on version minus one: case 0 is version 1, cases 1 and 2 are
                // versions 2 and 3, and case 3 is version 4.
                switch (version - 1)
                {
                    // Version 1 stores only X and Y pairs, with no mirror flag or matrix. startX
                    // and startY are not set here, so the final location uses their earlier
                    // values.
                    case 0:
                        first = Convert.ToInt16("0");

                        while (first < count)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            // Y is negated on reading, flipping the vertical axis; Z gets a fixed
                            // ROK value because version 1 stores none.
                            this.points.Add(new Point3D(x, -y, ROK.esw(36403)));
                            first += Convert.ToInt16("1");
                        }

                        break;
                    // Versions 2 and 3 share one layout: flat X/Y points followed by a mirror flag
                    // and a 2x2 matrix.
                    case 1:
                    case 2:
                        second = Convert.ToInt16("0");

                        while (second < count)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            this.points.Add(new Point3D(x, -y, ROK.esw(36415)));
                            second += Convert.ToInt16("1");
                        }

                        // center is reset here but replaced by FindCenter later in the same call.
                        this.center = new List<float>();
                        // The start coordinates come from the point at ROK-given indices, so the
                        // count must be large enough for those indices or indexing throws.
                        this.startX = this.points[ROK.A(36423)].X;
                        this.startY = this.points[ROK.A(36427)].Y;
                        // The mirror flag and matrix follow the points in the stream, so reading
                        // them in this order keeps later reads aligned.
                        ar.Read(out this.mirroredValue);
                        ar.Read(out this.matrix11);
                        ar.Read(out this.matrix12);
                        ar.Read(out this.matrix21);
                        ar.Read(out this.matrix22);
                        break;
                    // Version 4 stores a real Z for each point. Y is still negated, and the mirror
                    // flag and matrix follow as in versions 2 and 3.
                    case 3:
                        third = Convert.ToInt16("0");

                        while (third < count)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            ar.Read(out z);
                            this.points.Add(new Point3D(x, -y, z));
                            third += Convert.ToInt16("1");
                        }

                        this.center = new List<float>();
                        this.startX = this.points[ROK.A(36439)].X;
                        this.startY = this.points[ROK.A(36443)].Y;
                        ar.Read(out this.mirroredValue);
                        ar.Read(out this.matrix11);
                        ar.Read(out this.matrix12);
                        ar.Read(out this.matrix21);
                        ar.Read(out this.matrix22);
                        break;
                }

                // ReadPropertyList runs after the points, at the stream position they leave, and
                // receives the laser properties object made by SetEntityProperties.
                ReadPropertyList(ar, _iCommand, this.laserProperties, ref commonProp);
                // FindAngle takes the points by ref, hands back locationPoint, boxWidth and
                // boxHeight through out parameters, and returns the rotation. These are the values
                // SetCreateTextObjectProperties relies on next.
                this.rotation = FindAngle(ref this.points, out this.locationPoint, out this.boxWidth, out this.boxHeight);
                // Copies the newly derived geometry and the source values into the public
                // properties before the adjustments below refine them.
                this.SetCreateTextObjectProperties();
                // Multi-line text, where lineCount exceeds ROK.A(36447), uses the whole box height
                // for the centre; single-line text uses the text height.
                boxSize = this.lineCount > ROK.A(36447) ? this.boxHeight : this.sourceTextHeight;
                // The centre depends on the points, signed radius, chosen height and rotation;
                // Path_Shape later draws its circle around it.
                this.center = FindCenter(this.points, this.sourceRadius, boxSize, this.rotation);

                // A radius below the ROK.esw(36451) threshold flips the sign of the angle that
                // SetCreateTextObjectProperties had just set.
                if (this.sourceRadius < ROK.esw(36451))
                    this.Angle = -this.rotation;

                // Multi-line branch. Here lines must exist with at least lineCount entries, which
                // Save_Text_Object_Format provides when it splits the text.
                if (this.lineCount > ROK.A(36455))
                {
                    longest = this.m_iLongestLines();
                    // Shrinks the box entry by Line_Space times the index of the longest line. For
                    // example, boxHeight 30, Line_Space 4 and longest 2 give 30 - 4*2 = 22.
                    this.Text_Box[ROK.A(36459)] = this.boxHeight - this.Line_Space * longest;
                    this.SetAutoPlacementOrientation(this.lines[longest]);
                }
                else
                    this.SetAutoPlacementOrientation(this.sourceText);

                // Clearing mutates the list that Location already points to, so the location
                // becomes startX, startY and a fixed ROK value, in that order.
                this.locationPoint.Clear();
                this.locationPoint.Add(this.startX);
                this.locationPoint.Add(this.startY);
                this.locationPoint.Add(ROK.esw(36463));
                // Reassigns the same reference; Location and locationPoint stay one list after the
                // load.
                this.Location = this.locationPoint;
            }
            catch (Exception ex)
            {
                // All locals, including the partial point coordinates and loop counters, go to QPK
                // so a failed read can be traced to the step it reached.
                QPK.A(ex, new object[] { this, ar, _iCommand, commonProp, version, count, x, y, z, boxSize, first, second, third, longest });
                throw;
            }
        }

        /// <summary>
        /// Stores one named string property into the source fields. Keys are matched against a
        /// fixed chain of QOK strings and unknown keys are ignored. Integer values go through
        /// Convert.ToInt16, which throws outside -32768 to 32767, and floats go through float.Parse
        /// with the current culture. Several keys are the same ones LoadShapeSpecificProperties
        /// reads, but they fill different fields here.
        /// </summary>
        public void Save_Text_Object_Format(string strProp, string strValue)
        {
            var start = default(int);
            var end = default(int);
            var line = default(string);

            try
            {
                // The text key, whose value is split into separate lines as well as stored whole.
                if (strProp == QOK.A(178067))
                {
                    // Null or empty text stores a fixed QOK string and returns at once, leaving
                    // lineCount and lines unchanged from any earlier call.
                    if (string.IsNullOrEmpty(strValue))
                    {
                        this.sourceText = QOK.A(183401);
                        return;
                    }
                    this.sourceText = strValue;
                    // Counts the pieces from splitting on the character given by ROK.A(36639); a
                    // trailing separator adds an empty final piece to this count.
                    this.lineCount = this.sourceText.Split(new char[] { (char)ROK.A(36639) }).Length;
                    // At or below the ROK.A(36643) threshold, no lines list is built, so later
                    // code must not index lines for such text.
                    if (this.lineCount <= ROK.A(36643))
                        return;
                    // A fresh list replaces any lines from an earlier text value.
                    this.lines = new List<string>();
                    start = ROK.A(36647);
                    end = ROK.A(36651);
                    // Walks the text piece by piece. Each pass starts just past the previous match
                    // and looks for the next separator, until IndexOf returns the sentinel
                    // compared below.
                    while (true)
                    {
                        // The start moves past the previous match by a ROK step, so the separator
                        // itself is not included in the next piece.
                        start = end + ROK.A(36655);
                        end = this.sourceText.IndexOf(QOK.A(84111), start);
                        // When no further separator is found, the remaining tail is the last piece
                        // and the loop ends.
                        if (end == ROK.A(36659))
                        {
                            line = this.sourceText.Substring(start, this.sourceText.Length - start);
                            // An empty tail means the text ended with a separator, so lineCount
                            // drops by one to match the lines actually stored.
                            if (string.IsNullOrEmpty(line))
                            {
                                this.lineCount -= ROK.A(36663);
                                return;
                            }
                            this.lines.Add(line);
                            return;
                        }
                        // A middle piece is stored and the loop continues from its end position.
                        this.lines.Add(this.sourceText.Substring(start, end - start));
                    }
                }
                else if (strProp == QOK.A(182933))
                    this.sourceFontType = Convert.ToInt16(strValue);
                else if (strProp == QOK.A(182950))
                {
                    // The raw stroke-font name is kept, and SetStrokeFontName also derives the
                    // display name from it.
                    this.sourceStrokeFont = strValue;
                    this.SetStrokeFontName(strValue);
                }
                else if (strProp == QOK.A(182971))
                    this.sourceTrueTypeFont = strValue;
                else if (strProp == QOK.A(183021))
                    this.sourceTextWidth = float.Parse(strValue);
                else if (strProp == QOK.A(183040))
                    this.isBold = Convert.ToBoolean(Convert.ToInt16(strValue));
                else if (strProp == QOK.A(183057))
                    this.isItalic = Convert.ToBoolean(Convert.ToInt16(strValue));
                else if (strProp == QOK.A(183080))
                {
                    // Any non-zero integer counts as filled; "0" gives false and returns before
                    // any hatch pattern is created.
                    this.isFilled = Convert.ToBoolean(Convert.ToInt16(strValue));
                    if (!this.isFilled)
                        return;
                    // Each filled value replaces the hatch list with one holding a single default
                    // LinePattern.
                    this.Hatch_Patterns = new List<WinMarkProConverter.Tools.LinePattern>();
                    this.Hatch_Patterns.Add(new WinMarkProConverter.Tools.LinePattern());
                }
                else if (strProp == QOK.A(183165))
                    this.TextOutlinePower = float.Parse(strValue);
                else if (strProp == QOK.A(183198))
                {
                    // The same parsed value goes to both the source field and Horizontal_Align, so
                    // Horizontal_Align is already set before a load copies it again.
                    this.sourceJustification = Convert.ToInt16(strValue);
                    this.Horizontal_Align = Convert.ToInt16(strValue);
                }
                else if (strProp == QOK.A(183233))
                {
                    // The string is parsed twice to the same float, keeping the source field and
                    // Height equal until a load overwrites Height.
                    this.sourceTextHeight = float.Parse(strValue);
                    this.Height = float.Parse(strValue);
                }
                else if (strProp == QOK.A(183254))
                    this.sourceLineSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(183277))
                    this.sourceCharSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(183310))
                    this.TextCurveDetail = float.Parse(strValue);
                else if (strProp == QOK.A(183341))
                    this.sourceRadius = float.Parse(strValue);
            }
            catch (Exception ex)
            {
                // The loop positions and the last piece go to QPK with the key and value, which
                // locates a failure inside the line split.
                QPK.A(ex, new object[] { this, strProp, strValue, start, end, line });
                throw;
            }
        }
        /// <summary>
        /// Builds a shape for one text line. It copies the given template entity, gives the copy
        /// this object's line and box, and moves its radius outward by Line_Space for each line
        /// below the last. For example, radius 20, lineCount 3, Line_Space 2 and index 1 give 20 +
        /// 2*2 = 24, and index 3 gives 20. The index is expected to count from ROK.A(36667).
        /// </summary>
        public IShape Create_Shape_From_String(TextObjectEntity shape, int index)
        {
            try
            {
                // The clone comes from the shape argument, not from this instance, so everything
                // the line does not override follows that template.
                TextObjectEntity adjustableRectangle = shape.Clone();
                // index minus the ROK offset must be within lines, which only exists for text
                // split into several lines.
                adjustableRectangle.Text = this.lines[index - ROK.A(36667)];
                // The clone receives this object's Text_Box list itself, so a change to its
                // entries shows in every clone and in this object.
                adjustableRectangle.Text_Box = this.Text_Box;
                // Lower indices get larger radii, so each line sits one Line_Space further out
                // than the line after it.
                adjustableRectangle.sourceRadius = this.sourceRadius + (this.lineCount - index) * this.Line_Space;
                // The adjusted clone is returned wrapped in a new SRJ.
                return new SRJ(adjustableRectangle);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, index);
                throw;
            }
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy: value fields are copied, but every list,
        /// laserProperties and the hatch patterns are shared with the original.
        /// </summary>
        public TextObjectEntity Clone()
        {
            try
            {
                // Changing a field on the copy, such as Text or sourceRadius in
                // Create_Shape_From_String, leaves the original alone, while editing a shared list
                // affects both.
                return (TextObjectEntity)this.MemberwiseClone();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Set by ReadEntity for its version 3 only; a private setter keeps outside code from
        /// changing it.
        /// </summary>
        public bool Mirrored
        {
            get
            {
                try
                {
                    return this.mirrored;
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
                    this.mirrored = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// M11 to M22 are filled together by ReadEntity version 3. They are independent of the
        /// matrix fields Load_Text_Object_Format reads.
        /// </summary>
        public float M11
        {
            get
            {
                try
                {
                    return this.m11;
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
                    this.m11 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float M12
        {
            get
            {
                try
                {
                    return this.m12;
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
                    this.m12 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float M21
        {
            get
            {
                try
                {
                    return this.m21;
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
                    this.m21 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float M22
        {
            get
            {
                try
                {
                    return this.m22;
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
                    this.m22 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Vertices appended by ReadEntity without negating Y, unlike the points in
        /// Load_Text_Object_Format. The setter can replace the list created by the constructor.
        /// </summary>
        public List<Point3D> VertexList
        {
            get
            {
                try
                {
                    return this.vertexList;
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
                    this.vertexList = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Filled by LoadShapeSpecificProperties from the same text key that
        /// Save_Text_Object_Format splits into lines; here the value is stored whole.
        /// </summary>
        public string TextCaption
        {
            get
            {
                try
                {
                    return this.textCaption;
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
                    this.textCaption = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Parsed with int.Parse by LoadShapeSpecificProperties, while Save_Text_Object_Format
        /// parses the same key into sourceFontType with Convert.ToInt16.
        /// </summary>
        public int FontType
        {
            get
            {
                try
                {
                    return this.fontType;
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
                    this.fontType = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Stored as given; unlike sourceStrokeFont, no display-name mapping is applied here.
        /// </summary>
        public string StrokeFont
        {
            get
            {
                try
                {
                    return this.strokeFont;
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
                    this.strokeFont = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string TrueTypeFont
        {
            get
            {
                try
                {
                    return this.trueTypeFont;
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
                    this.trueTypeFont = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// This key has no branch in Save_Text_Object_Format, so only this property receives it.
        /// </summary>
        public string OpenTypeFont
        {
            get
            {
                try
                {
                    return this.openTypeFont;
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
                    this.openTypeFont = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float TextWidth
        {
            get
            {
                try
                {
                    return this.textWidth;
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
                    this.textWidth = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// TextBold, TextItalics and TextFilled keep the parsed integers, whereas
        /// Save_Text_Object_Format turns the same keys into booleans.
        /// </summary>
        public int TextBold
        {
            get
            {
                try
                {
                    return this.textBold;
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
                    this.textBold = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int TextItalics
        {
            get
            {
                try
                {
                    return this.textItalics;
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
                    this.textItalics = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int TextFilled
        {
            get
            {
                try
                {
                    return this.textFilled;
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
                    this.textFilled = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Set from a key that Save_Text_Object_Format does not handle.
        /// </summary>
        public int TextOutlineFilled
        {
            get
            {
                try
                {
                    return this.textOutlineFilled;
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
                    this.textOutlineFilled = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float FontResolution
        {
            get
            {
                try
                {
                    return this.fontResolution;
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
                    this.fontResolution = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Written by both LoadShapeSpecificProperties and Save_Text_Object_Format under the same
        /// key, so whichever runs last decides the value.
        /// </summary>
        public float TextOutlinePower
        {
            get
            {
                try
                {
                    return this.textOutlinePower;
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
                    this.textOutlinePower = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the justification integer for this path; Horizontal_Align receives the same key
        /// through Save_Text_Object_Format instead.
        /// </summary>
        public int TextJustification
        {
            get
            {
                try
                {
                    return this.textJustification;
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
                    this.textJustification = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float TextHeight
        {
            get
            {
                try
                {
                    return this.textHeight;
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
                    this.textHeight = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float LineSpacing
        {
            get
            {
                try
                {
                    return this.lineSpacing;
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
                    this.lineSpacing = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float ExtraCharSpacing
        {
            get
            {
                try
                {
                    return this.extraCharSpacing;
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
                    this.extraCharSpacing = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Like TextOutlinePower, it is shared by both parsing methods under one key, so the later
        /// write wins.
        /// </summary>
        public float TextCurveDetail
        {
            get
            {
                try
                {
                    return this.textCurveDetail;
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
                    this.textCurveDetail = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Keeps the radius parsed here; Save_Text_Object_Format stores the same key into
        /// sourceRadius, which drives the geometry.
        /// </summary>
        public float TextRadius
        {
            get
            {
                try
                {
                    return this.textRadius;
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
                    this.textRadius = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float TrueTypeScaleFactor
        {
            get
            {
                try
                {
                    return this.trueTypeScaleFactor;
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
                    this.trueTypeScaleFactor = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int MarkObject
        {
            get
            {
                try
                {
                    return this.markObject;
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
                    this.markObject = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float OffVectorResolution
        {
            get
            {
                try
                {
                    return this.offVectorResolution;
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
                    this.offVectorResolution = value;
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
                    return this.resolution;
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
                    this.resolution = value;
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
                    return this.biDirectionalRaster;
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
                    this.biDirectionalRaster = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int RasterScanDir
        {
            get
            {
                try
                {
                    return this.rasterScanDir;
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
                    this.rasterScanDir = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float ObjectLeftPos
        {
            get
            {
                try
                {
                    return this.objectLeftPos;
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
                    this.objectLeftPos = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float ObjectRightPos
        {
            get
            {
                try
                {
                    return this.objectRightPos;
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
                    this.objectRightPos = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float ObjectTopPos
        {
            get
            {
                try
                {
                    return this.objectTopPos;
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
                    this.objectTopPos = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float ObjectBottomPos
        {
            get
            {
                try
                {
                    return this.objectBottomPos;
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
                    this.objectBottomPos = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float Tag1
        {
            get
            {
                try
                {
                    return this.tag1;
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
                    this.tag1 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float Tag2
        {
            get
            {
                try
                {
                    return this.tag2;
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
                    this.tag2 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float Tag3
        {
            get
            {
                try
                {
                    return this.tag3;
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
                    this.tag3 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float Tag4
        {
            get
            {
                try
                {
                    return this.tag4;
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
                    this.tag4 = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SpotMarkingStyle
        {
            get
            {
                try
                {
                    return this.spotMarkingStyle;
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
                    this.spotMarkingStyle = value;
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
                    return this.spotMarkDuration;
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
                    this.spotMarkDuration = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float LensSpotSize
        {
            get
            {
                try
                {
                    return this.lensSpotSize;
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
                    this.lensSpotSize = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// From ArrayRows through TextUserPrompt, the setters are public, so outside code can
        /// change these values after LoadShapeSpecificProperties has filled them.
        /// </summary>
        public int ArrayRows
        {
            get
            {
                try
                {
                    return this.arrayRows;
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
                    this.arrayRows = value;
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
                    return this.arrayColumns;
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
                    this.arrayColumns = value;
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
                    return this.columnSpacing;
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
                    this.columnSpacing = value;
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
                    return this.rowSpacing;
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
                    this.rowSpacing = value;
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
                    return this.showArrayShape;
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
                    this.showArrayShape = value;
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
                    return this.markArrayShape;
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
                    this.markArrayShape = value;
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
                    return this.arrayAngle;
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
                    this.arrayAngle = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int AutoTextType
        {
            get
            {
                try
                {
                    return this.autoTextType;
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
                    this.autoTextType = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int AutoTextWithinArray
        {
            get
            {
                try
                {
                    return this.autoTextWithinArray;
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
                    this.autoTextWithinArray = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int AutoTextFileWrap
        {
            get
            {
                try
                {
                    return this.autoTextFileWrap;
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
                    this.autoTextFileWrap = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int FixedToPosition
        {
            get
            {
                try
                {
                    return this.fixedToPosition;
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
                    this.fixedToPosition = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int AutotextWithoutMarking
        {
            get
            {
                try
                {
                    return this.autotextWithoutMarking;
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
                    this.autotextWithoutMarking = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int FromEntity
        {
            get
            {
                try
                {
                    return this.fromEntity;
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
                    this.fromEntity = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int ExecuteAutoTextWhen
        {
            get
            {
                try
                {
                    return this.executeAutoTextWhen;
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
                    this.executeAutoTextWhen = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string AssignUIDFormat
        {
            get
            {
                try
                {
                    return this.assignUIDFormat;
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
                    this.assignUIDFormat = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string AssignDateFormat
        {
            get
            {
                try
                {
                    return this.assignDateFormat;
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
                    this.assignDateFormat = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string ShiftCodes
        {
            get
            {
                try
                {
                    return this.shiftCodes;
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
                    this.shiftCodes = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int TimeOffsetDays
        {
            get
            {
                try
                {
                    return this.timeOffsetDays;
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
                    this.timeOffsetDays = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int TimeOffsetHours
        {
            get
            {
                try
                {
                    return this.timeOffsetHours;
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
                    this.timeOffsetHours = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int TimeOffsetMinutes
        {
            get
            {
                try
                {
                    return this.timeOffsetMinutes;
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
                    this.timeOffsetMinutes = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string SerialNumberMask
        {
            get
            {
                try
                {
                    return this.serialNumberMask;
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
                    this.serialNumberMask = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SerialNumberDelta
        {
            get
            {
                try
                {
                    return this.serialNumberDelta;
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
                    this.serialNumberDelta = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SerialPieceStep
        {
            get
            {
                try
                {
                    return this.serialPieceStep;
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
                    this.serialPieceStep = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int HexadecimalCount
        {
            get
            {
                try
                {
                    return this.hexadecimalCount;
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
                    this.hexadecimalCount = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int AskStartingSerial
        {
            get
            {
                try
                {
                    return this.askStartingSerial;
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
                    this.askStartingSerial = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SaveLastSerial
        {
            get
            {
                try
                {
                    return this.saveLastSerial;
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
                    this.saveLastSerial = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseSource
        {
            get
            {
                try
                {
                    return this.databaseSource;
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
                    this.databaseSource = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseTable
        {
            get
            {
                try
                {
                    return this.databaseTable;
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
                    this.databaseTable = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseColumn
        {
            get
            {
                try
                {
                    return this.databaseColumn;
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
                    this.databaseColumn = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseSortColumn
        {
            get
            {
                try
                {
                    return this.databaseSortColumn;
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
                    this.databaseSortColumn = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseSortOrder
        {
            get
            {
                try
                {
                    return this.databaseSortOrder;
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
                    this.databaseSortOrder = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int DatabaseStartRow
        {
            get
            {
                try
                {
                    return this.databaseStartRow;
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
                    this.databaseStartRow = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SaveLastStartRow
        {
            get
            {
                try
                {
                    return this.saveLastStartRow;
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
                    this.saveLastStartRow = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string SaveLastStartRowName
        {
            get
            {
                try
                {
                    return this.saveLastStartRowName;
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
                    this.saveLastStartRowName = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string SaveSerialName
        {
            get
            {
                try
                {
                    return this.saveSerialName;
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
                    this.saveSerialName = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string CurrentSavedValue
        {
            get
            {
                try
                {
                    return this.currentSavedValue;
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
                    this.currentSavedValue = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnInterval
        {
            get
            {
                try
                {
                    return this.snInterval;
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
                    this.snInterval = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnMonth
        {
            get
            {
                try
                {
                    return this.snMonth;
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
                    this.snMonth = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnDay
        {
            get
            {
                try
                {
                    return this.snDay;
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
                    this.snDay = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnWeek
        {
            get
            {
                try
                {
                    return this.snWeek;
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
                    this.snWeek = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnHour
        {
            get
            {
                try
                {
                    return this.snHour;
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
                    this.snHour = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int SnMin
        {
            get
            {
                try
                {
                    return this.snMin;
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
                    this.snMin = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string TextSourceFilename
        {
            get
            {
                try
                {
                    return this.textSourceFilename;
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
                    this.textSourceFilename = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string TextFromComPort
        {
            get
            {
                try
                {
                    return this.textFromComPort;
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
                    this.textFromComPort = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int ComPortTimeout
        {
            get
            {
                try
                {
                    return this.comPortTimeout;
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
                    this.comPortTimeout = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public int ComPortClose
        {
            get
            {
                try
                {
                    return this.comPortClose;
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
                    this.comPortClose = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public string TextUserPrompt
        {
            get
            {
                try
                {
                    return this.textUserPrompt;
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
                    this.textUserPrompt = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The last two keys handled by LoadShapeSpecificProperties; both properties have private
        /// setters.
        /// </summary>
        public int InvertFilledText
        {
            get
            {
                try
                {
                    return this.invertFilledText;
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
                    this.invertFilledText = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public float InvertedTextBorder
        {
            get
            {
                try
                {
                    return this.invertedTextBorder;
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
                    this.invertedTextBorder = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Reads the vertex outline for the WINMSO format into VertexList. It handles three
        /// versions and reads the mirror flag and matrix only for version 3. It then calls
        /// LoadProperties to read the named properties. Points are appended to any vertices already
        /// present.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            var version = default(int);
            var count = default(int);
            var x = default(float);
            var y = default(float);
            var z = default(float);
            var m11Value = default(float);
            var m12Value = default(float);
            var m21Value = default(float);
            var m22Value = default(float);
            var mirrorFlag = default(int);
            var first = default(int);
            var second = default(int);
            var third = default(int);
            try
            {
                // The version is checked against WINMSO, which differs from the WINMXO value
                // CommandType and Load_Text_Object_Format use.
                version = this.ReadSubVersion(ar, MagicNumber.WINMSO);
                // The zero assigned here is overwritten by the read on the next line.
                count = Convert.ToInt16("0");
                ar.Read(out count);
                // Case 0 is version 1 with X/Y pairs, case 1 is version 2 with X/Y/Z triples, and
                // case 2 is version 3 with X/Y pairs plus a flag and matrix. Any other version
                // reads no vertices.
                switch (version - 1)
                {
                    case 0:
                        for (first = Convert.ToInt16("0"); first < count; ++first)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            // Y is kept as stored, and Z gets a fixed ROK value because version 1
                            // has none.
                            this.VertexList.Add(new Point3D(x, y, ROK.esw(36687)));
                        }
                        break;
                    // Version 2 stores a real Z for each vertex and nothing after the vertices.
                    case 1:
                        for (second = Convert.ToInt16("0"); second < count; ++second)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            ar.Read(out z);
                            this.VertexList.Add(new Point3D(x, y, z));
                        }
                        break;
                    // Version 3 stores flat pairs like version 1, followed by a mirror flag and a
                    // 2x2 matrix.
                    case 2:
                        for (third = Convert.ToInt16("0"); third < count; ++third)
                        {
                            ar.Read(out x);
                            ar.Read(out y);
                            this.VertexList.Add(new Point3D(x, y, ROK.esw(36707)));
                        }
                        // The flag and the four matrix values are read into locals in stream
                        // order, then copied to the properties.
                        ar.Read(out mirrorFlag);
                        ar.Read(out m11Value);
                        ar.Read(out m12Value);
                        ar.Read(out m21Value);
                        ar.Read(out m22Value);
                        // The matrix reaches the public M11 to M22, not the matrix fields read by
                        // Load_Text_Object_Format.
                        this.M11 = m11Value;
                        this.M12 = m12Value;
                        this.M21 = m21Value;
                        this.M22 = m22Value;
                        // Mirrored is true only when the flag equals ROK.A(36715) exactly, unlike
                        // m_bMirrored, which is true for any non-zero value.
                        this.Mirrored = mirrorFlag == ROK.A(36715);
                        break;
                }
                // LoadProperties continues from where the vertex data ended, and each property it
                // finds reaches LoadShapeSpecificProperties.
                this.LoadProperties(ar);
            }
            catch (Exception ex)
            {
                // Every local, including the three loop counters, goes to QPK so a failed read
                // shows which version branch and how many vertices were reached.
                QPK.A(ex, new object[] { this, ar, _iCommand, commonProp, version, count, x, y, z, m11Value, m12Value, m21Value, m22Value, mirrorFlag, first, second, third });
                throw;
            }
        }

        /// <summary>
        /// Maps one key/value pair onto the private-set properties and the autotext, array and
        /// serial properties. The first matching key wins and unknown keys are ignored. int.Parse
        /// and float.Parse use the current culture and throw on text they cannot parse.
        /// </summary>
        protected override void LoadShapeSpecificProperties(
          string strProp,
          string strValue)
        {
            try
            {
                // Null or empty values are skipped before any key is checked, so a blank entry
                // leaves the property at its previous value rather than resetting it.
                if (string.IsNullOrEmpty(strValue))
                    return;

                // The text key matches the one in Save_Text_Object_Format, but here the whole
                // value goes to TextCaption with no line split.
                if (strProp == QOK.A(178067))
                    this.TextCaption = strValue;
                else if (strProp == QOK.A(182933))
                    this.FontType = int.Parse(strValue);
                else if (strProp == QOK.A(182950))
                    this.StrokeFont = strValue;
                else if (strProp == QOK.A(182971))
                    this.TrueTypeFont = strValue;
                else if (strProp == QOK.A(182996))
                    this.OpenTypeFont = strValue;
                else if (strProp == QOK.A(183021))
                    this.TextWidth = float.Parse(strValue);
                else if (strProp == QOK.A(183040))
                    this.TextBold = int.Parse(strValue);
                else if (strProp == QOK.A(183057))
                    this.TextItalics = int.Parse(strValue);
                else if (strProp == QOK.A(183080))
                    this.TextFilled = int.Parse(strValue);
                else if (strProp == QOK.A(183101))
                    this.FontResolution = float.Parse(strValue);
                else if (strProp == QOK.A(183130))
                    this.TextOutlineFilled = int.Parse(strValue);
                else if (strProp == QOK.A(183165))
                    this.TextOutlinePower = float.Parse(strValue);
                else if (strProp == QOK.A(183198))
                    this.TextJustification = int.Parse(strValue);
                else if (strProp == QOK.A(183233))
                    this.TextHeight = float.Parse(strValue);
                else if (strProp == QOK.A(183341))
                    this.TextRadius = float.Parse(strValue);
                else if (strProp == QOK.A(183254))
                    this.LineSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(183277))
                    this.ExtraCharSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(183310))
                    this.TextCurveDetail = float.Parse(strValue);
                else if (strProp == QOK.A(183362))
                    this.TrueTypeScaleFactor = float.Parse(strValue);
                else if (strProp == QOK.A(180410))
                    this.MarkObject = int.Parse(strValue);
                else if (strProp == QOK.A(180431))
                    this.OffVectorResolution = float.Parse(strValue);
                else if (strProp == QOK.A(180470))
                    this.Resolution = float.Parse(strValue);
                else if (strProp == QOK.A(180491))
                    this.BiDirectionalRaster = int.Parse(strValue);
                else if (strProp == QOK.A(180530))
                    this.RasterScanDir = int.Parse(strValue);
                else if (strProp == QOK.A(182279))
                    this.ObjectLeftPos = float.Parse(strValue);
                else if (strProp == QOK.A(182306))
                    this.ObjectRightPos = float.Parse(strValue);
                else if (strProp == QOK.A(182335))
                    this.ObjectTopPos = float.Parse(strValue);
                else if (strProp == QOK.A(182360))
                    this.ObjectBottomPos = float.Parse(strValue);
                else if (strProp == QOK.A(180708))
                    this.SpotMarkingStyle = int.Parse(strValue);
                else if (strProp == QOK.A(180741))
                    this.SpotMarkDuration = float.Parse(strValue);
                else if (strProp == QOK.A(180774))
                    this.LensSpotSize = float.Parse(strValue);
                else if (strProp == QOK.A(180557))
                    this.ArrayRows = int.Parse(strValue);
                else if (strProp == QOK.A(180576))
                    this.ArrayColumns = int.Parse(strValue);
                else if (strProp == QOK.A(180601))
                    this.ColumnSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(180628))
                    this.RowSpacing = float.Parse(strValue);
                else if (strProp == QOK.A(180649))
                    this.MarkArrayShape = int.Parse(strValue);
                else if (strProp == QOK.A(180668))
                    this.ShowArrayShape = int.Parse(strValue);
                else if (strProp == QOK.A(180687))
                    this.ArrayAngle = float.Parse(strValue);
                else if (strProp == QOK.A(176066))
                    this.AutoTextType = int.Parse(strValue);
                else if (strProp == QOK.A(176091))
                    this.AutoTextWithinArray = int.Parse(strValue);
                else if (strProp == QOK.A(177211))
                    this.AutoTextFileWrap = int.Parse(strValue);
                else if (strProp == QOK.A(176130))
                    this.FixedToPosition = int.Parse(strValue);
                else if (strProp == QOK.A(176161))
                    this.AutotextWithoutMarking = int.Parse(strValue);
                else if (strProp == QOK.A(176206))
                    this.FromEntity = int.Parse(strValue);
                else if (strProp == QOK.A(176227))
                    this.ExecuteAutoTextWhen = int.Parse(strValue);
                else if (strProp == QOK.A(176266))
                    this.AssignUIDFormat = strValue;
                else if (strProp == QOK.A(176297))
                    this.AssignDateFormat = strValue;
                else if (strProp == QOK.A(176330))
                    this.ShiftCodes = strValue;
                else if (strProp == QOK.A(183410))
                    this.TimeOffsetDays = int.Parse(strValue);
                else if (strProp == QOK.A(183443))
                    this.TimeOffsetHours = int.Parse(strValue);
                else if (strProp == QOK.A(183478))
                    this.TimeOffsetMinutes = int.Parse(strValue);
                else if (strProp == QOK.A(176452))
                    this.SerialNumberMask = strValue;
                else if (strProp == QOK.A(176485))
                    this.SerialNumberDelta = int.Parse(strValue);
                else if (strProp == QOK.A(176520))
                    this.SerialPieceStep = int.Parse(strValue);
                else if (strProp == QOK.A(176551))
                    this.HexadecimalCount = int.Parse(strValue);
                else if (strProp == QOK.A(176584))
                    this.AskStartingSerial = int.Parse(strValue);
                else if (strProp == QOK.A(176619))
                    this.SaveLastSerial = int.Parse(strValue);
                else if (strProp == QOK.A(176648))
                    this.DatabaseSource = int.Parse(strValue);
                else if (strProp == QOK.A(176677))
                    this.DatabaseTable = int.Parse(strValue);
                else if (strProp == QOK.A(176704))
                    this.DatabaseColumn = int.Parse(strValue);
                else if (strProp == QOK.A(176733))
                    this.DatabaseSortColumn = int.Parse(strValue);
                else if (strProp == QOK.A(176770))
                    this.DatabaseSortOrder = int.Parse(strValue);
                else if (strProp == QOK.A(176805))
                    this.DatabaseStartRow = int.Parse(strValue);
                else if (strProp == QOK.A(176838))
                    this.SaveLastStartRow = int.Parse(strValue);
                else if (strProp == QOK.A(176871))
                    this.SaveLastStartRowName = strValue;
                else if (strProp == QOK.A(176912))
                    this.SaveSerialName = strValue;
                else if (strProp == QOK.A(176941))
                    this.CurrentSavedValue = strValue;
                else if (strProp == QOK.A(176976))
                    this.SnInterval = int.Parse(strValue);
                else if (strProp == QOK.A(176997))
                    this.SnMonth = int.Parse(strValue);
                else if (strProp == QOK.A(177012))
                    this.SnDay = int.Parse(strValue);
                else if (strProp == QOK.A(177023))
                    this.SnWeek = int.Parse(strValue);
                else if (strProp == QOK.A(177036))
                    this.SnHour = int.Parse(strValue);
                else if (strProp == QOK.A(177049))
                    this.SnMin = int.Parse(strValue);
                else if (strProp == QOK.A(177060))
                    this.TextSourceFilename = strValue;
                else if (strProp == QOK.A(177097))
                    this.TextFromComPort = strValue;
                else if (strProp == QOK.A(177128))
                    this.ComPortTimeout = int.Parse(strValue);
                else if (strProp == QOK.A(177157))
                    this.ComPortClose = int.Parse(strValue);
                else if (strProp == QOK.A(177182))
                    this.TextUserPrompt = strValue;
                else if (strProp == QOK.A(183517))
                    this.InvertFilledText = int.Parse(strValue);
                else if (strProp == QOK.A(183550))
                    this.InvertedTextBorder = float.Parse(strValue);
            }
            catch (Exception ex)
            {
                // The key and raw value go to QPK, so a parse failure shows which property and
                // text caused it.
                QPK.B(ex, this, strProp, strValue);
                throw;
            }
        }

        /// <summary>
        /// Always WINMXO, matching the version check in Load_Text_Object_Format rather than the
        /// WINMSO check in ReadEntity.
        /// </summary>
        public MagicNumber CommandType
        {
            get
            {
                try
                {
                    return MagicNumber.WINMXO;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A plain boolean with a public setter; nothing in this class sets it or links it to
        /// ShowArrayShape.
        /// </summary>
        public bool ShowArray
        {
            get
            {
                try
                {
                    return this.showArray;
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
                    this.showArray = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// A plain boolean with a public setter; nothing in this class sets it or links it to
        /// MarkArrayShape.
        /// </summary>
        public bool MarkArray
        {
            get
            {
                try
                {
                    return this.markArray;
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
                    this.markArray = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public void SaveProperties(string strProp, string strValue)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, strProp, strValue);
                throw;
            }
        }
    }
}
