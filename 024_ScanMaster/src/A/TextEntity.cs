/*
 * Turns a stored text mark, read from an archive and from name/value property pairs, into the
 * public properties used to build marking shapes. SaveProperties fills private fields such as
 * text, font, height, spacing and radius. ReadEntity reads a versioned point list and, from
 * version 2 on, a mirror flag and four matrix values, then reads the laser properties. ReadEntity
 * then calls FindAngle, ApplyProperties and FindCenter, so most private values reach the public
 * properties only through it. The sign of radius drives Direction, Start_Offset and Angle, and
 * MultiText builds one shape per stored line, each with a radius shifted by the line spacing.
 */
using Archive = WinMarkProConverter.Archive;
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
    internal class TextEntity : BaseMarkEntity, ICommand
    {
        /// <summary>
        /// Read as an int from the archive in versions 2 to 4 and exposed as a bool by m_bMirrored,
        /// where any nonzero value means true.
        /// </summary>
        private int mirrored;
        /// <summary>
        /// First of four matrix entries read after the mirror flag in versions 2 to 4. Version 1
        /// records leave all four at zero.
        /// </summary>
        private float matrixM11;
        private float matrixM12;
        private float matrixM21;
        private float matrixM22;
        /// <summary>
        /// Text exactly as received by SaveProperties, before it is split into lines.
        /// ApplyProperties copies it to Text.
        /// </summary>
        private string rawText;
        private string fontFace;
        private string customFontName;
        private float fontWidth;
        private float textHeight;
        private float lineSpacing;
        /// <summary>
        /// Points read by ReadEntity, with every Y value negated as it is stored. The first point
        /// becomes the origin in versions 2 to 4.
        /// </summary>
        private List<Point3D> points;
        /// <summary>
        /// Starts as the same list object as Location. FindAngle replaces it through its out
        /// parameter, and the end of ReadEntity clears it and refills it with the origin X, Y and
        /// 0.
        /// </summary>
        private List<float> location;
        /// <summary>
        /// Nonzero makes ApplyProperties use customFontName, and zero makes it use mappedFontName.
        /// </summary>
        private int fontSelection;
        /// <summary>
        /// Signed value: positive gives Direction 1, while zero or negative gives Direction 2 and a
        /// negated public Angle. Start_Offset and Path_Shape use only its absolute value.
        /// </summary>
        private float radius;
        private float characterGap;
        private float boxWidth;
        private float boxHeight;
        /// <summary>
        /// Number of pieces the text splits into at the separator, reduced by one when the text
        /// ends with a separator. It stays at zero when the text is null or empty.
        /// </summary>
        private int lineCount;
        private int horizontalAlign;
        private float angle;
        private string mappedFontName;
        /// <summary>
        /// Taken from the first point in versions 2 to 4 and written back into location at the end
        /// of ReadEntity. Version 1 records leave it at its previous value, zero on a new object.
        /// </summary>
        private float originX;
        private float originY;
        private bool bold;
        private bool italic;
        private bool hatched;
        /// <summary>
        /// Only assigned in ReadEntity: first to an empty list for versions 2 to 4, then to the
        /// result of FindCenter.
        /// </summary>
        private List<float> center;
        private float scaleY;
        private float scaleX;
        /// <summary>
        /// Built only when the text has more than one line. A single-line text leaves it as it was,
        /// null on a new object.
        /// </summary>
        private List<string> lines;
        private LaserProperties laserProperties;

        /// <summary>
        /// Location is given the same list object as the location field, so any change made to that
        /// list through the field also shows through the property.
        /// </summary>
        public TextEntity()
        {
            this.points = new List<Point3D>();
            this.location = new List<float>();
            this.scaleY = 1.0F;
            this.scaleX = 1.0F;
            this.Shape = EYJ.A(106805);
            this.Location = this.location;
            this.Italic_Angle = 0.0F;
            this.Line_Space = 0.0F;
            this.Line_Space_Style = TextLineSpaceStyle.LineSpaceByDot;
            this.Is_Enable_Word_Wrapping = false;
            this.Vertical_Align = 1;
            this.Dot_Duration = 55;

            this.laserProperties = new LaserProperties();

        }

        public string Shape
        {
            get;
            set;
        }


        public List<float> Location
        {
            get;
            set;
        }

        public float Italic_Angle
        {
            get;
            set;
        }

        public float Line_Space
        {
            get;
            set;
        }

        public TextLineSpaceStyle Line_Space_Style
        {
            get;
            set;
        }

        public List<float> Text_Box
        {
            get;
            set;
        }

        public bool Is_Enable_Word_Wrapping
        {
            get;
            set;
        }

        public int Horizontal_Align
        {
            get;
            set;
        }

        public int Vertical_Align
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }

        public int Dot_Duration
        {
            get;
            set;
        }

        public string Font_Name
        {
            get;
            set;
        }

        public FontStyle Font_Style
        {
            get;
            set;
        }

        public float Height
        {
            get;
            set;
        }

        public float Angle
        {
            get;
            set;
        }
        public LaserProperties Laser_Properties
        {
            get
            {
                return this.laserProperties;
            }
        }

        public List<float> Scale
        {
            get;
            set;
        }

        public float Character_Gap
        {
            get;
            set;
        }

        public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
        {
            get;
            set;
        }

        public float Start_Offset
        {
            get
            {
                float num = 0F;
                float num2 = 0F;
                float result;
                try
                {
                    double num3 = Math.Abs((double)this.radius);
                    num = (float)(num3 * 0.75 * 1000.0);
                    num2 = (float)((float)(FYJ.egw(32063) - (double)this.angle * 1000.0 / FYJ.egx(32075)) * Math.Abs(this.radius) - this.boxWidth / 2F);
                    // The second term is subtracted only when the first term is at least as large
                    // as it. For example, with radius 10 the second term is 7500; if the first
                    // term comes to 18 it is returned as is, while a first term of 8000 returns
                    // 500.
                    bool flag = num2 < num;
                    bool flag2 = flag;
                    if (flag2)
                    {
                        result = num2;
                    }
                    else
                    {
                        result = num2 - num;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is passed to EZJ together with the two partial results and
                    // then rethrown unchanged, the same pattern as every other catch block here.
                    EZJ.B(ex, this, (object)num, (object)num2);
                    throw;
                }
                return result;
            }
        }

        /// <summary>
        /// Always 0, whatever the stored horizontal alignment.
        /// </summary>
        public int Align
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 for a positive radius and 2 for zero or negative, so a text with no radius set
        /// reports 2.
        /// </summary>
        public int Direction
        {
            get
            {
                int result;
                try
                {
                    bool flag = (double)this.radius > 0.0;
                    bool flag2 = flag;
                    if (flag2)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 2;
                    }
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        /// <summary>
        /// Backs onto the same field that ReadEntity fills from FindCenter and that Path_Shape
        /// reads.
        /// </summary>
        public List<float> CenterOfShape
        {
            get
            {
                return this.center;
            }
            set
            {
                this.center = value;
            }
        }
        /// <summary>
        /// Builds a new shape object on every read from the absolute radius, the current center
        /// list and the laser properties. It therefore reflects whatever center holds at that
        /// moment.
        /// </summary>
        public IShape Path_Shape
        {
            get
            {
                IShape result;
                try
                {
                    result = new UCJ(new VBJ(Math.Abs(this.radius), this.center, this.laserProperties));
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the signed radius. MultiText changes this field on its copies, not on the
        /// original.
        /// </summary>
        public float TextRadius
        {
            get
            {
                return this.radius;
            }
        }

        public int LineCount
        {
            get
            {
                return this.lineCount;
            }
        }

        public int ArrayRows
        {
            get;
            set;
        }

        public int ArrayColumns
        {
            get;
            set;
        }

        public float ColumnSpacing
        {
            get;
            set;
        }

        public float RowSpacing
        {
            get;
            set;
        }

        public float ArrayAngle
        {
            get;
            set;
        }

        public bool MarkArray
        {
            get;
            set;
        }

        public bool ShowArray
        {
            get;
            set;
        }

        /// <summary>
        /// Converts the stored int, so 0 gives false and any other value gives true.
        /// </summary>
        private bool m_bMirrored
        {
            get
            {
                bool result;
                try
                {
                    result = Convert.ToBoolean(this.mirrored);
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }


        /// <summary>
        /// Returns the first matrix entry from the archive, which is zero for version 1 records.
        /// </summary>
        private float m_eM11
        {
            get
            {
                float result;
                try
                {
                    result = this.matrixM11;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        private float m_eM12
        {
            get
            {
                float result;
                try
                {
                    result = this.matrixM12;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        private float m_eM21
        {
            get
            {
                float result;
                try
                {
                    result = this.matrixM21;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        private float m_eM22
        {
            get
            {
                float result;
                try
                {
                    result = this.matrixM22;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        /// <summary>
        /// Turns each point into a three-item list of X, Y and Z, in the same order as the source.
        /// An empty source gives an empty outer list.
        /// </summary>
        private List<List<float>> ToCoordinateLists(List<Point3D> source)
        {
            List<List<float>> list = null;
            int i = 0;
            List<float> list2 = null;
            List<List<float>> result;
            try
            {
                list = new List<List<float>>();
                i = 0;
                while (i < source.Count)
                {
                    list2 = new List<float>();
                    list2.Add(source[i].X);
                    list2.Add(source[i].Y);
                    list2.Add(source[i].Z);
                    list.Add(list2);
                    i++;
                }
                result = list;
            }
            catch (Exception ex)
            {
                EZJ.C(ex, this, (object)source, (object)list, (object)i, (object)list2);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Maps a font key, lower-cased first, to a font name by comparing it with fixed strings.
        /// Some different keys give the same name, and a key that matches none of them gets a fixed
        /// fallback name. A null key fails at ToLower and the exception is rethrown.
        /// </summary>
        private void MapFontName(string fontKey)
        {
            string text = null;
            uint hashcode = 0;
            try
            {
                text = fontKey.ToLower();
                hashcode = CYJ.A(text);
                if (text == EYJ.A(175680))
                {
                    this.mappedFontName = EYJ.A(111088);
                }
                else if (text == EYJ.A(175689))
                {
                    this.mappedFontName = EYJ.A(175861);
                }
                else if (text == EYJ.A(175706))
                {
                    this.mappedFontName = EYJ.A(175886);
                }
                else if (text == EYJ.A(175719))
                {
                    this.mappedFontName = EYJ.A(175909);
                }
                else if (text == EYJ.A(175734))
                {
                    this.mappedFontName = EYJ.A(175909);
                }
                else if (text == EYJ.A(175749))
                {
                    this.mappedFontName = EYJ.A(175934);
                }
                else if (text == EYJ.A(175762))
                {
                    this.mappedFontName = EYJ.A(175953);
                }
                else if (text == EYJ.A(175781))
                {
                    this.mappedFontName = EYJ.A(175953);
                }
                else if (text == EYJ.A(175802))
                {
                    this.mappedFontName = EYJ.A(175974);
                }
                else if (text == EYJ.A(175815))
                {
                    this.mappedFontName = EYJ.A(175997);
                }
                else if (text == EYJ.A(175824))
                {
                    this.mappedFontName = EYJ.A(176018);
                }
                else if (text == EYJ.A(175833))
                {
                    this.mappedFontName = EYJ.A(176041);
                }
                else if (text == EYJ.A(175846))
                {
                    this.mappedFontName = EYJ.A(176041);
                }
                else
                {
                    this.mappedFontName = EYJ.A(176064);
                }
            }
            catch (Exception ex)
            {
                EZJ.E(ex, this, (object)fontKey, (object)text, (object)hashcode);
                throw;
            }
        }

        private void AdjustForText(string value)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, (object)value);
                throw;
            }
        }
        /// <summary>
        /// Copies the private values gathered by SaveProperties and ReadEntity into the public
        /// properties. Text_Box and Scale get new two-item lists each time, while Location gets the
        /// location list object itself.
        /// </summary>
        private void ApplyProperties()
        {
            try
            {
                this.Text_Box = new List<float> { (float)this.boxWidth, (float)this.boxHeight };
                this.Horizontal_Align = this.horizontalAlign;
                this.Text = this.rawText;
                bool flag = this.fontSelection != 0;
                bool flag2 = flag;
                string font_Name;
                if (flag2)
                {
                    font_Name = this.customFontName;
                }
                else
                {
                    font_Name = this.mappedFontName;
                }
                this.Font_Name = font_Name;
                // Bold takes priority over italic, so when both flags are set only Bold is
                // applied. Neither flag gives Regular.
                this.Font_Style = ((this.bold ? FontStyle.Bold : (this.italic ? FontStyle.Italic : FontStyle.Regular)));
                this.Height = this.textHeight;
                this.Angle = this.angle;
                this.Scale = new List<float>{this.scaleX, this.scaleY};
                this.Character_Gap = this.characterGap;
                this.Location = this.location;
                this.Line_Space = this.lineSpacing;
            }
            catch (Exception ex)
            {
                EZJ.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns the index of the longest of the first lineCount entries in lines. Because the
        /// test is &lt;=, a tie goes to the later line. For example, lines "ab", "cd", "x" give
        /// index 1. The method needs lines to hold at least lineCount entries.
        /// </summary>
        private int FindLongestLineIndex()
        {
            int num = 0;
            int i = 0;
            int result;
            try
            {
                num = 0;
                for (i = 0; i < this.lineCount; i++)
                {
                    bool flag = this.lines[num].Length <= this.lines[i].Length;
                    bool flag2 = flag;
                    if (flag2)
                    {
                        num = i;
                    }
                }
                result = num;
            }
            catch (Exception ex)
            {
                EZJ.B(ex, this, (object)num, (object)i);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Fixed command type value for this entity.
        /// </summary>
        public ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber CommandType
        {
            get
            {
                ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber result;
                try
                {
                    result = (ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber)2374U;
                }
                catch (Exception ex)
                {
                    EZJ.A(ex, this);
                    throw;
                }
                return result;
            }
        }

        /// <summary>
        /// Reads one text record. The sub-version chooses the point layout: version 1 has X,Y pairs
        /// only, versions 2 and 3 have X,Y pairs followed by the mirror flag and matrix, and
        /// version 4 has X,Y,Z triples followed by the same. Any other version reads no points
        /// before the property list.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand iC, ref ScanMaster.ViewModel.WinMarkProConverter.Variables.GlobalLaserProperties commonProp)
        {
            int num = 0;
            int num2 = 0;
            float num3 = 0F;
            float num4 = 0F;
            float num5 = 0F;
            float num6 = 0F;
            int num7 = 0;
            int num8 = 0;
            int num9 = 0;
            int num10 = 0;
            try
            {
                num = (int)this.ReadSubVersion(ar, (ScanMaster.ViewModel.WinMarkProConverter.Variables.MagicNumber)2382U);
                // Point count, read before the version switch. A count of zero in versions 2 to 4
                // makes points[0] throw, because the origin is taken from the first point.
                ar.Read(out num2);
                int num11 = num - 1;
                switch (num11)
                {
                    case 0:
                        num7 = 0;
                        while (num7 < num2)
                        {
                            ar.Read(out num3);
                            ar.Read(out num4);
                            points.Add(new Point3D(num3, -num4, 0.0F));
                            num7++;
                        }
                        break;
                    case 1:
                    case 2:
                        num8 = 0;
                        while (num8 < num2)
                        {
                            ar.Read(out num3);
                            ar.Read(out num4);
                            points.Add(new Point3D(num3, -num4, 0.0F));
                            num8++;
                        }
                        this.center = new List<float>();
                        this.originX = this.points[0].X;
                        this.originY = this.points[0].Y;
                        ar.Read(out this.mirrored);
                        ar.Read(out this.matrixM11);
                        ar.Read(out this.matrixM12);
                        ar.Read(out this.matrixM21);
                        ar.Read(out this.matrixM22);
                        break;
                    case 3:
                        num9 = 0;
                        while (num9 < num2)
                        {
                            ar.Read(out num3);
                            ar.Read(out num4);
                            ar.Read(out num5);
                            points.Add(new Point3D(num3, -num4, num5));
                            num9++;
                        }
                        this.center = new List<float>();
                        this.originX = this.points[0].X;
                        this.originY = this.points[0].Y;
                        ar.Read(out this.mirrored);
                        ar.Read(out this.matrixM11);
                        ar.Read(out this.matrixM12);
                        ar.Read(out this.matrixM21);
                        ar.Read(out this.matrixM22);
                        break;
                }
                // The property list is read before FindAngle and ApplyProperties. This order lets
                // the values it supplies reach the public properties in the same pass.
                this.ReadPropertyList(ar, iC, this.laserProperties, ref commonProp);
                // The location, box width and box height fields are overwritten by the out
                // parameters, and the returned angle is kept in the private field.
                this.angle = this.FindAngle(ref this.points, out this.location, out this.boxWidth, out this.boxHeight);
                this.ApplyProperties();
                // The height passed to FindCenter is the font height for zero or one line and the
                // box height for several lines.
                bool flag3 = this.lineCount <= 1;
                bool flag4 = flag3;
                if (flag4)
                {
                    num6 = this.textHeight;
                }
                else
                {
                    num6 = this.boxHeight;
                }

                this.center = this.FindCenter(this.points, this.radius, num6, this.angle);
                // Only the public Angle is negated for a negative radius. The private angle, which
                // Start_Offset uses, keeps its sign.
                bool flag5 = (double)this.radius < 0.0;
                bool flag6 = flag5;
                if (flag6)
                {
                    this.Angle = -this.angle;
                }
                bool flag7 = this.lineCount > 1;
                bool flag8 = flag7;
                if (flag8)
                {
                    num10 = this.FindLongestLineIndex();
                    // The box height is reduced by the line spacing times the index of the longest
                    // line. For example, a box height of 10, a spacing of 2 and a longest line at
                    // index 2 give 6.
                    this.Text_Box[1] = this.boxHeight - this.Line_Space * (float)num10;
                    this.AdjustForText(this.lines[num10]);
                }
                else
                {
                    this.AdjustForText(this.rawText);
                }
                // Replaces the location produced by FindAngle with the origin X, the origin Y and
                // zero. The same list object is then assigned to Location.
                this.location.Clear();
                this.location.Add(this.originX);
                this.location.Add(this.originY);
                this.location.Add(0.0F);
                this.Location = this.location;
            }
            catch (Exception ex)
            {
                EZJ.A(ex, new object[] { this, ar, iC, commonProp, num,
                    num2, num3, num4, num5, num6,
                    num7, num8, num9, num10 });
                throw;
            }
        }

        /// <summary>
        /// Stores one named property. The name is compared with fixed keys, and a name matching
        /// none of them is ignored. Numbers are read with float.Parse and Convert.ToInt16, which
        /// throw on bad or out-of-range text; the exception is then rethrown after the catch block.
        /// </summary>
        public void SaveProperties(string strProp, string strValue)
        {
            uint hashcode = 0;
            int num2 = 0;
            int num3 = 0;
            string item = null;
            try
            {
                hashcode = CYJ.A(strProp);
                if (strProp == EYJ.A(176085))
                {
                    // Null or empty text is replaced by a fixed default text, and lineCount and
                    // lines are left unchanged.
                    bool flag2 = string.IsNullOrEmpty(strValue);
                    bool flag3 = flag2;
                    if (flag3)
                    {
                        this.rawText = EYJ.A(176576);
                    }
                    else
                    {
                        this.rawText = strValue;
                        // The separator string is turned into a single char for Split, so
                        // Convert.ToChar requires it to be exactly one character long.
                        this.lineCount = this.rawText.Split(new char[]
                        {
                            Convert.ToChar(EYJ.A(4111))
                        }).Length;
                        bool flag4 = this.lineCount > 1;
                        bool flag5 = flag4;
                        if (flag5)
                        {
                            this.lines = new List<string>();
                            num2 = 0;
                            num3 = -1;
                            // Scans with IndexOf to collect each piece between separators. For a
                            // text of A, separator, B, separator, Split counts 3 pieces, the loop
                            // adds A and B, and the empty tail lowers lineCount to 2.
                            while (true)
                            {
                                num2 = num3 + 1;
                                num3 = this.rawText.IndexOf(EYJ.A(4111), num2);
                                bool flag6 = num3 == -1;
                                bool flag7 = flag6;
                                if (!flag7)
                                {
                                    this.lines.Add(this.rawText.Substring(num2, num3 - num2));
                                }
                                else
                                {
                                    item = this.rawText.Substring(num2, this.rawText.Length - num2);
                                    bool flag8 = string.IsNullOrEmpty(item);
                                    bool flag9 = flag8;
                                    if (flag9)
                                    {
                                        this.lineCount--;
                                    }
                                    else
                                    {
                                        this.lines.Add(item);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (strProp == EYJ.A(176108))
                {
                    // A value of 0 selects the mapped font name and any other value selects the
                    // custom name. The choice is applied in ApplyProperties.
                    this.fontSelection = Convert.ToInt16(strValue);
                }
                else if (strProp == EYJ.A(176125))
                {
                    this.fontFace = strValue;
                    // The raw value is kept in fontFace, and the lookup result goes to
                    // mappedFontName.
                    this.MapFontName(strValue);
                }
                else if (strProp == EYJ.A(176146))
                {
                    this.customFontName = strValue;
                }
                else if (strProp == EYJ.A(176196))
                {
                    this.fontWidth = float.Parse(strValue);
                }
                else if (strProp == EYJ.A(176215))
                {
                    // An integer string where 0 gives false and any other value gives true. The
                    // same rule applies to italic and hatched.
                    this.bold = Convert.ToBoolean(Convert.ToInt16(strValue));
                }
                else if (strProp == EYJ.A(176232))
                {
                    this.italic = Convert.ToBoolean(Convert.ToInt16(strValue));
                }
                else if (strProp == EYJ.A(176255))
                {
                    // Setting the flag replaces Hatch_Patterns with a new list holding one default
                    // pattern. A false value leaves any existing list in place.
                    this.hatched = Convert.ToBoolean(Convert.ToInt16(strValue));
                    bool flag17 = this.hatched;
                    bool flag18 = flag17;
                    if (flag18)
                    {
                        this.Hatch_Patterns = new List<WinMarkProConverter.Tools.LinePattern>();
                        this.Hatch_Patterns.Add(new WinMarkProConverter.Tools.LinePattern());
                    }
                }
                else if (strProp == EYJ.A(176373))
                {
                    // Sets the field and the public property together, so the value is visible
                    // before ReadEntity runs. Height below is handled the same way.
                    this.horizontalAlign = Convert.ToInt16(strValue);
                    this.Horizontal_Align = Convert.ToInt16(strValue);
                }
                else if (strProp == EYJ.A(176408))
                {
                    this.textHeight = float.Parse(strValue);
                    this.Height = float.Parse(strValue);
                }
                else if (strProp == EYJ.A(176429))
                {
                    this.lineSpacing = float.Parse(strValue);
                }
                else if (strProp == EYJ.A(176452))
                {
                    this.characterGap = float.Parse(strValue);
                }
                else if (strProp == EYJ.A(176516))
                {
                    // The sign matters: see Direction, the Angle negation in ReadEntity, and the
                    // per-line radius in MultiText.
                    this.radius = float.Parse(strValue);
                }
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, (object)strProp, (object)strValue, (object)hashcode, (object)num2, (object)num3, (object)item);
                throw;
            }
        }

        public IShape MultiText(TextEntity source, int lineNumber)
        {
            IShape result;
            try
            {
                TextEntity ccj = new TextEntity();
                ccj = source.DeepCopy();
                ccj.Text = this.lines[lineNumber - 1];
                // The copy receives the same Text_Box list object as this entity, not a separate
                // list.
                ccj.Text_Box = this.Text_Box;
                ccj.radius = this.radius + (float)(this.lineCount - lineNumber) * this.Line_Space;
                IShape shape = new BDJ(ccj);
                result = shape;
            }
            catch (Exception ex)
            {
                EZJ.B(ex, this, (object)source, (object)lineNumber);
                throw;
            }
            return result;
        }
        /// <summary>
        /// Returns a field-by-field copy of this entity.
        /// </summary>
        public TextEntity DeepCopy()
        {
            TextEntity ccj = null;
            TextEntity result;
            try
            {
                // MemberwiseClone copies field values, so reference fields such as points, lines
                // and laserProperties in the clone refer to the same objects as in the original.
                ccj = (TextEntity)base.MemberwiseClone();
                this.Location.CopyTo(ccj.Location.ToArray());
                this.CenterOfShape.CopyTo(ccj.CenterOfShape.ToArray());
                result = ccj;
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, (object)ccj);
                throw;
            }
            return result;
        }
        }
}
