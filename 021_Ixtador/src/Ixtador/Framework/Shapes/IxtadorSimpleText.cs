using System;
using System.IO;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Represents text drawn in one of the installed fonts.
    /// </summary>
    public class IxtadorSimpleText : IxtadorShape, IBinarySerializable
    {
        private string fontFaceName;
        private FontStyle fontStyle;
        private float textHeight;
        private float charInterchar;
        private float characterAngle;
        private float charOrientation;
        private float characterDeltaX;
        private float characterDeltaY;
        private bool autoKern;
        private bool backwards;
        private bool upsideDown;
        private bool includeCharacterBorder;
        private List<HatchPattern> hatchPatterns;
        private string textString;
        private IxtadorPoint origin;
        private float orientationAngle;
        private float scaleXaboutOrigin;
        private float scaleYaboutOrigin;
        private float itlAngle;
        private int[] loadedData;
        private bool invalidateDataDeserialized;
        private IxtadorPoint extents1;
        private IxtadorPoint extents2;

        #region "constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="IxtadorSimpleText"/> class.
        /// </summary>
        public IxtadorSimpleText() : base()
        {
            // Setting through the properties rather than the fields also marks the data invalid,
            // and it leaves TextString as empty rather than null.
            this.FontFaceName = TtfFace.DEFAULT_FONT_NAME;
            this.FontStyle = FontStyle.Regular;
            this.TextString = string.Empty;
            this.hatchPatterns = new List<HatchPattern>();
            this.origin = new IxtadorPoint();
            this.characterDeltaX = 1.0f;
            this.characterDeltaY = 1.0f;
            this.scaleXaboutOrigin = 1.0f;
            this.scaleYaboutOrigin = 1.0f;
            this.extents1 = new IxtadorPoint();
            this.extents2 = new IxtadorPoint();
            this.includeCharacterBorder = true;
            // The reference position is the origin. The false argument is passed through to the
            // base class unchanged.
            this.SetReferencePointStyle(ReferencePositionStyle.Origin, false);
            // Starts invalid so the first read of data or extents generates them, even though no
            // setter has run with a changed value.
            this.invalidateDataDeserialized = true;
        }

        #endregion "constructors"

        #region "public properties"

        /// <summary>
        /// Gets or sets the name of the font face.
        /// </summary>
        /// <value>The name of the font face.</value>
        public string FontFaceName
        {
            get { return this.fontFaceName; }
            set
            {
                // Each invalidating setter skips equal values, so assigning the same value keeps
                // the cached data. String comparison here is by value.
                if (this.fontFaceName != value)
                {
                    this.fontFaceName = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Windows styles for installed font faces.
        /// </summary>
        /// <value>
        /// One member from the <see cref="T:FontStyle"/> enumerator that indicates a
        /// bold, italic, regular, strikeout, or underline style. Although the
        /// values of this enumeration have the typical binary width -- only one
        /// <see cref="T:FontStyle"/> value can be used at a time.
        /// </value>
        public FontStyle FontStyle
        {
            get { return this.fontStyle; }
            set
            {
                if (this.fontStyle != value)
                {
                    this.fontStyle = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating text height.
        /// </summary>
        /// <value>The text height.</value>
        public float TextHeight
        {
            get { return this.textHeight; }
            set
            {
                if (this.textHeight != value)
                {
                    this.textHeight = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating text strings.
        /// </summary>
        /// <value>The text strings.</value>
        public string TextString
        {
            get { return this.textString; }
            set
            {
                if (this.textString != value)
                {
                    this.textString = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating character-to-character distance scaling (is an absolute value)
        /// </summary>
        /// <value>The character-to-character distance scaling</value>
        public float InterCharacterSpacing
        {
            get { return this.charInterchar; }
            set
            {
                if (this.charInterchar != value)
                {
                    this.charInterchar = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating character symbols angle cosine
        /// </summary>
        /// <value>The character angle cosine</value>
        public float CharacterAngle
        {
            get { return this.characterAngle; }
            set
            {
                if (this.characterAngle != value)
                {
                    this.characterAngle = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating characters X-axis size scaling
        /// </summary>
        /// <value>The characters X-axis size scaling</value>
        public float CharacterScaleX
        {
            get { return this.characterDeltaX; }
            set
            {
                if (this.characterDeltaX != value)
                {
                    this.characterDeltaX = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating characters Y -axis size scaling
        /// </summary>
        /// <value>The characters Y -axis size scaling</value>
        public float CharacterScaleY
        {
            get { return this.characterDeltaY; }
            set
            {
                if (this.characterDeltaY != value)
                {
                    this.characterDeltaY = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating automatic character kerning
        /// </summary>
        /// <value><c>true</c> if [character automatic kerning]; otherwise, <c>false</c></value>
        public bool CharacterAutoKern
        {
            get { return this.autoKern; }
            set
            {
                if (this.autoKern != value)
                {
                    this.autoKern = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating character arrangement (forward/backward)
        /// </summary>
        /// <value><c>true</c> if [characters backward]; otherwise, <c>false</c></value>
        public bool CharacterBackward
        {
            get { return this.backwards; }
            set
            {
                if (this.backwards != value)
                {
                    this.backwards = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating character orientation (normal/upside-down)
        /// </summary>
        /// <value><c>true</c> if [characters are upside down]; otherwise, <c>false</c></value>
        public bool CharacterUpsideDown
        {
            get { return this.upsideDown; }
            set
            {
                if (this.upsideDown != value)
                {
                    this.upsideDown = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating character borders
        /// </summary>
        /// <value>
        /// <c>true</c> if [include character border]; otherwise, <c>false</c>
        /// </value>
        public bool IncludeCharacterBorder
        {
            get { return this.includeCharacterBorder; }
            set
            {
                if (this.includeCharacterBorder != value)
                {
                    this.includeCharacterBorder = value;
                    this.InvalidateLoadedData();
                }
            }
        }

        /// <summary>
        /// Gets a read-only collection of <see cref="HatchPattern"/> objects.
        /// </summary>
        /// <value>
        /// An read-only collection of <see cref="HatchPattern"/> objects.
        /// </value>
        public ReadOnlyCollection<HatchPattern> HatchPatternList
        {
            // Returns a read-only wrapper over the live list, so later additions or clears show
            // through it.
            get { return this.hatchPatterns.AsReadOnly(); }
        }

        /// <summary>
        /// Gets a read-only reference to the location of object.
        /// </summary>
        /// <value>
        /// Returns a by reference read-only reference to the location of object.
        /// </value>
        public IxtadorPointReadOnly Location
        {
            // Returns a read-only view of the origin. This throws if a load has set the origin to
            // null.
            get { return this.origin.AsReadOnly(); }
        }

        /// <summary>
        /// Gets or sets the angle at which text will be displayed.
        /// </summary>
        /// <returns>
        /// A value that returns the current angle at which a string is drawn.
        /// </returns>
        /// <summary>
        /// The text's values under the names the simple text manipulator gives them: Width and
        /// Height are the scales in UnitSize steps, BoundingBox the box of the text's CBN data.
        /// </summary>
        public const float UnitSize = 1f;
        public IxtadorPoint Pivot { get { return new IxtadorPoint(Location); } set { SetLocation(value); } }
        public float Orientation { get { return TextAngle; } set { TextAngle = value; } }
        public float Slant { get { return ItalicAngle; } set { ItalicAngle = value; } }
        public float Width { get { return ScaleX; } set { ScaleX = value; } }
        public float Height { get { return ScaleY; } set { ScaleY = value; } }
        public IxtadorBoundaryBox BoundingBox { get { return new IxtadorBoundaryBox(CbnLowerLeft, CbnUpperRight); } }
        public const float BaseSize = UnitSize;
        public IxtadorPoint Position { get { return Pivot; } set { Pivot = value; } }
        public float WidthFactor { get { return ScaleX; } set { ScaleX = value; } }
        public float HeightFactor { get { return ScaleY; } set { ScaleY = value; } }
        public float Angle { get { return TextAngle; } set { TextAngle = value; } }

        public float TextAngle
        {
            get { return this.orientationAngle; }
            // Angle, scale and italic settings do not call InvalidateLoadedData, because
            // generation does not use them (see GetLoadedDataIfNeeded).
            set { this.orientationAngle = value; }
        }

        /// <summary>
        /// Gets or sets the amount to scale the font in the X direction.
        /// </summary>
        /// <returns>
        /// A value that contains the amount to scale the font.
        /// </returns>
        public float ScaleX
        {
            get { return this.scaleXaboutOrigin; }
            set { this.scaleXaboutOrigin = value; }
        }

        /// <summary>
        /// Gets or sets the amount to scale the font in the Y direction.
        /// </summary>
        /// <returns>
        /// A value that contains the amount to scale the font.
        /// </returns>
        public float ScaleY
        {
            get { return this.scaleYaboutOrigin; }
            set { this.scaleYaboutOrigin = value; }
        }

        /// <summary>
        /// Gets or sets the italic angle.
        /// </summary>
        /// <returns>
        /// A value that contains the italic angle.
        /// </returns>
        public float ItalicAngle
        {
            get { return this.itlAngle; }
            set { this.itlAngle = value; }
        }

        /// <summary>
        /// Gets the lower left corner of the bounding box.
        /// </summary>
        /// <value>
        /// The lower left corner of the bounding box.
        /// </value>
        public IxtadorPointReadOnly CbnLowerLeft
        {
            get
            {
                // Reading a corner can trigger a full native regeneration when the cached data is
                // out of date.
                this.GetLoadedDataIfNeeded();
                if (this.extents1 != null)
                    return this.extents1.AsReadOnly();
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the upper right corner of the bounding box.
        /// </summary>
        /// <value>
        /// The upper right corner of the bounding box.
        /// </value>
        public IxtadorPointReadOnly CbnUpperRight
        {
            get
            {
                this.GetLoadedDataIfNeeded();
                if (this.extents2 != null)
                    return this.extents2.AsReadOnly();
                else
                    return null;
            }
        }

        #endregion "public properties"

        #region private functions

        /// <summary>
        /// Regenerates the outline codes and bounding box only when a setting has changed or the
        /// shape was just loaded. Otherwise the cached loadedData and extents are reused as they
        /// are.
        /// </summary>
        private void GetLoadedDataIfNeeded()
        {
            if (this.invalidateDataDeserialized)
            {
                // A new native engine is created for each regeneration and torn down at the end of
                // this block, so no engine state carries over between calls. If any call in
                // between throws, Reset and Destroy are skipped for that handle.
                IntPtr ptrTtfFonts = TtfFonts.TtfFonts_Create();

                // The engine is reset to neutral scale, origin, spacing, angle and mirror first,
                // and only then given this shape's settings. The settings below must come after
                // these resets or they would be overwritten.
                TtfFonts.TtfFonts_Reset(ptrTtfFonts);
                TtfFonts.TtfFonts_ResetCharScale(ptrTtfFonts);
                // The text is generated at the origin (0, 0). Location, TextAngle, ScaleX, ScaleY
                // and ItalicAngle are not passed to the engine, so the data and extents do not
                // depend on them.
                TtfFonts.TtfFonts_SetTextOrigin(ptrTtfFonts, new float[2], 0);
                TtfFonts.TtfFonts_ResetCharInterchar(ptrTtfFonts);
                TtfFonts.TtfFonts_ResetCharAngle(ptrTtfFonts);
                TtfFonts.TtfFonts_SetTextMirror(ptrTtfFonts, false);

                TtfFonts.TtfFonts_SetHorizontalAlignment(ptrTtfFonts, TextHorizontalAlign.prime);
                TtfFonts.TtfFonts_SetVerticalAlignment(ptrTtfFonts, TextVerticalAlign.Baseline);
                TtfFonts.TtfFonts_SetFontFaceName(ptrTtfFonts, this.fontFaceName);
                TtfFonts.TtfFonts_SetFontStyle(ptrTtfFonts, (TtfFontStyle)this.fontStyle);
                TtfFonts.TtfFonts_SetCharacterBorder(ptrTtfFonts, this.includeCharacterBorder);
                TtfFonts.TtfFonts_SetAutoKerning(ptrTtfFonts, this.autoKern);
                TtfFonts.TtfFonts_SetCharAngle(ptrTtfFonts, this.characterAngle);
                TtfFonts.TtfFonts_SetCharScale(ptrTtfFonts, this.characterDeltaX, this.characterDeltaY);
                TtfFonts.TtfFonts_SetCharInterchar(ptrTtfFonts, this.charInterchar);

                if (this.backwards)
                    TtfFonts.TtfFonts_SetReverse(ptrTtfFonts);
                else
                    TtfFonts.TtfFonts_ResetReverse(ptrTtfFonts);

                if (this.upsideDown)
                    TtfFonts.TtfFonts_SetUpsideDown(ptrTtfFonts);
                else
                    TtfFonts.TtfFonts_ResetUpsideDown(ptrTtfFonts);

                // charOrientation has no public property. It only gets a value from
                // deserialization and is otherwise left at zero, yet it is still sent to the
                // engine and written back out on save.
                TtfFonts.TtfFonts_SetOrientationAngle(ptrTtfFonts, this.charOrientation);
                TtfFonts.TtfFonts_SetTextHeight(ptrTtfFonts, this.textHeight);
                TtfFonts.TtfFonts_SetHatchMode(ptrTtfFonts, this.hatchPatterns);
                TtfFonts.TtfFonts_SetText(ptrTtfFonts, this.textString);

                float[] textOrigin = new float[2];
                loadedData = TtfFonts.TtfFonts_Generate(ptrTtfFonts, textOrigin, TtfReturnType.XYCodes);
                CursorPosition[] cursorPositions = TtfFonts.TtfFonts_GetCharacterPositions(ptrTtfFonts, out float cursorWidth);
                // With no character positions there is no cursor offset to apply, and the
                // generated data is kept exactly as the engine returned it.
                if (cursorPositions.Length != 0)
                {
                    // The engine's last cursor entry carries an X offset (Match) that is taken off
                    // the final X coordinate, so the stream ends at the last character's cursor
                    // position. If the stream does not already end with XYCode_EOT, three ints are
                    // appended first: an XY code, a zero placeholder and EOT, so that Length - 2
                    // always points at a value the subtraction can adjust.
                    if (loadedData[loadedData.Length - 1] != XYCode.XYCode_EOT)
                    {
                        int[] moreLoadedData = new int[loadedData.Length + 3];
                        moreLoadedData[moreLoadedData.Length - 3] = XYCode.XYCode_XY;
                        moreLoadedData[moreLoadedData.Length - 2] = 0;
                        moreLoadedData[moreLoadedData.Length - 1] = XYCode.XYCode_EOT;
                        // The old data is copied in after the tail is written; the copy fills only
                        // the first loadedData.Length slots, so the three tail slots are left as
                        // set.
                        System.Array.Copy(loadedData, 0, moreLoadedData, 0, loadedData.Length);
                        loadedData = moreLoadedData;
                    }

                    // Length - 2 is the slot right after the last XY code in an appended tail. For
                    // example, with Match 12 an appended tail of XY, 0, EOT becomes XY, -12, EOT.
                    loadedData[loadedData.Length - 2] -= (int)cursorPositions[cursorPositions.Length - 1].Match;
                }

                TtfFonts.TtfFonts_Reset(ptrTtfFonts);
                TtfFonts.TtfFonts_Destroy(ptrTtfFonts);

                IxtadorPoint lowerLeft = new IxtadorPoint();
                IxtadorPoint upperRight = new IxtadorPoint();
                // Extents are found from the generated codes. If GetExtents reports failure, both
                // corners become null, and CbnLowerLeft and CbnUpperRight then return null instead
                // of a stale box.
                if (LogoUtil.Boundary(loadedData, lowerLeft, upperRight))
                {
                    this.extents1 = lowerLeft;
                    this.extents2 = upperRight;
                }
                else
                {
                    this.extents1 = null;
                    this.extents2 = null;
                }

                // The flag is cleared only after the data and extents have both been replaced. An
                // exception part way through leaves it set, so the next access tries again.
                this.invalidateDataDeserialized = false;
            }
        }

        private void Deserialize_Ver1(BinaryReader reader, float deserializeVersion)
        {
            // Reads the first-version layout, in which there are no ScaleX and ScaleY values, so
            // those keep their current values.
            if (deserializeVersion <= IxtadorVersions.FIRST)
            {
                base.Deserialize(reader, deserializeVersion);

                if (reader.ReadBoolean())
                {
                    this.textString = reader.ReadString();
                }
                else
                {
                    this.textString = null;
                }

                if (reader.ReadBoolean())
                {
                    this.origin.Deserialize(reader);
                }
                else
                {
                    this.origin = null;
                }

                if (reader.ReadBoolean())
                {
                    this.fontFaceName = reader.ReadString();
                }
                else
                {
                    this.fontFaceName = null;
                }

                this.fontStyle = (FontStyle)reader.ReadInt32();
                this.textHeight = reader.ReadSingle();
                this.charInterchar = reader.ReadSingle();
                this.characterAngle = reader.ReadSingle();
                this.charOrientation = reader.ReadSingle();
                this.characterDeltaX = reader.ReadSingle();
                this.characterDeltaY = reader.ReadSingle();

                this.autoKern = reader.ReadBoolean();
                this.backwards = reader.ReadBoolean();
                this.upsideDown = reader.ReadBoolean();
                this.includeCharacterBorder = reader.ReadBoolean();

                // Same element layout as the current format: a presence flag, then the style as
                // Int32, then the pattern body.
                if (reader.ReadBoolean())
                {
                    this.hatchPatterns = new List<HatchPattern>();
                    int listCount = reader.ReadInt32();
                    for (int i = 0; i < listCount; i += 1)
                    {
                        if (reader.ReadBoolean())
                        {
                            HatchingStyle style = (HatchingStyle)reader.ReadInt32();
                            HatchPattern pattern = null;
                            switch (style)
                            {
                                case HatchingStyle.Line:
                                    pattern = new HatchPatternLine();
                                    break;
                                case HatchingStyle.Offset:
                                    pattern = new HatchPatternOffset();
                                    break;
                                case HatchingStyle.InsideOutside:
                                    pattern = new HatchPatternOffsetInOut();
                                    break;
                                case HatchingStyle.Helix:
                                    pattern = new HatchPatternHelix();
                                    break;
                            }

                            pattern.Deserialize(reader, deserializeVersion);
                            this.hatchPatterns.Add(pattern);
                        }
                        else
                        {
                            this.hatchPatterns.Add(null);
                        }
                    }
                }

                // Setting fields directly skips the setters, so the data is marked for
                // regeneration here.
                this.invalidateDataDeserialized = true;
            }
        }

        private void Serialize_Ver1(BinaryWriter writer, float serializeVersion)
        {
            // Writes the first-version layout. Its field order must match Deserialize_Ver1, and it
            // has no scale values.
            if (serializeVersion <= IxtadorVersions.FIRST)
            {
                base.Serialize(writer, serializeVersion);

                if (this.textString == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.textString);
                }

                if (this.origin == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    this.origin.Serialize(writer);
                }

                if (this.fontFaceName == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.fontFaceName);
                }

                writer.Write((Int32)this.fontStyle);
                writer.Write(this.textHeight);
                writer.Write(this.charInterchar);
                writer.Write(this.characterAngle);
                writer.Write(this.charOrientation);
                writer.Write(this.characterDeltaX);
                writer.Write(this.characterDeltaY);

                writer.Write(this.autoKern);
                writer.Write(this.backwards);
                writer.Write(this.upsideDown);
                writer.Write(this.includeCharacterBorder);

                if (this.hatchPatterns == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.hatchPatterns.Count);
                    for (int i = 0; i < this.hatchPatterns.Count; i += 1)
                    {
                        if (this.hatchPatterns[i] == null)
                        {
                            writer.Write(false);
                        }
                        else
                        {
                            writer.Write(true);
                            writer.Write((Int32)this.hatchPatterns[i].Style);
                            this.hatchPatterns[i].Serialize(writer, serializeVersion);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Marks the loaded data as invalid, so that it is generated again
        /// the next time it is needed.
        /// </summary>
        public void InvalidateLoadedData()
        {
            this.invalidateDataDeserialized = true;
        }

        /// <summary>
        /// Returns the loaded data, generating it first if it is not valid.
        /// </summary>
        /// <returns>The ints of the loaded data.</returns>
        public int[] GetLoadedData()
        {
            this.GetLoadedDataIfNeeded();
            return this.loadedData;
        }

        /// <summary>
        /// Sets the location of the text.
        /// </summary>
        /// <param name="point">The new location.</param>
        public void SetLocation(IxtadorPoint point)
        {
            // Copies coordinates into the existing origin instead of storing the caller's object,
            // so the caller keeps ownership of its point. The data is not invalidated, because the
            // location does not affect generation.
            this.origin.CopyFrom(point);
        }

        /// <summary>
        /// Sets the hatch patterns for text.
        /// </summary>
        /// <value>hatch patterns for text.</value>
        public void AddHatchPatterns(IEnumerable<HatchPattern> hatchPatternsToAdd)
        {
            // Appends to the existing patterns and keeps their order. Null entries in the sequence
            // are stored as they are, and the serializer writes them with a false flag.
            this.hatchPatterns.AddRange(hatchPatternsToAdd);
            this.InvalidateLoadedData();
        }

        /// <summary>
        /// Clears the hatch patterns.
        /// </summary>
        public void ClearHatchPatterns()
        {
            this.hatchPatterns.Clear();
            this.InvalidateLoadedData();
        }


        #region "overridden functions"

        /// <summary>
        /// Copies the text settings of another <see cref="IxtadorSimpleText"/> into this one.
        /// </summary>
        /// <param name="sourceShape">The text shape to copy from.</param>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast throws InvalidCastException if the source is another shape type. Properties
            // are copied through their setters, so every one that changes also marks the data
            // invalid.
            var source = (IxtadorSimpleText)sourceShape;
            this.FontFaceName = source.FontFaceName;
            this.FontStyle = source.FontStyle;
            this.TextHeight = source.TextHeight;
            this.InterCharacterSpacing = source.InterCharacterSpacing;
            this.CharacterAngle = source.CharacterAngle;
            this.CharacterScaleX = source.CharacterScaleX;
            this.CharacterScaleY = source.CharacterScaleY;
            this.CharacterAutoKern = source.CharacterAutoKern;
            this.CharacterBackward = source.CharacterBackward;
            this.CharacterUpsideDown = source.CharacterUpsideDown;
            this.IncludeCharacterBorder = source.IncludeCharacterBorder;
            this.TextAngle = source.TextAngle;
            this.ItalicAngle = source.ItalicAngle;
            // Uses the source's origin field directly, because Location only gives a read-only
            // view.
            this.SetLocation(source.origin);
            this.ScaleX = source.ScaleX;
            this.ScaleY = source.ScaleY;
            // Clearing before adding makes this a replacement rather than a merge. The pattern
            // objects themselves are shared with the source, not cloned.
            this.ClearHatchPatterns();
            this.AddHatchPatterns(source.HatchPatternList);
            this.TextString = source.TextString;
            // This forces regeneration even when every copied value matched. Dropping loadedData
            // stops stale data from the previous text from lingering until the next read.
            this.invalidateDataDeserialized = true;
            this.loadedData = null;
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>The type of the shape.</value>
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.SimpleText; }
        }

        /// <summary>
        /// Convert object to string. String starts with start character and finish with end character.
        /// </summary>
        /// <returns>String in format: character text, text height, font style and font face name.</returns>
        public override string ToString()
        {
            // The text is wrapped in typographic quote marks, and the height is formatted with the
            // invariant culture so the decimal separator does not depend on the machine locale.
            return string.Concat(new string[] { "’", this.textString, "’, ", this.textHeight.ToString(CultureInfo.InvariantCulture), ", ", this.fontStyle.ToString(), ", ", this.FontFaceName, string.Empty });
        }

        #endregion "overridden functions"

        #region "interface functions"

        /// <summary>
        /// Serializes to type IxtadorSimpleText.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Versions up to FIRST use the layout without ScaleX and ScaleY. Versions above FIRST
            // but below TEXT_STRING write nothing at all.
            if (serializeVersion <= IxtadorVersions.FIRST)
            {
                this.Serialize_Ver1(writer, serializeVersion);
                return;
            }

            // The field order here must match Deserialize exactly. ScaleX and ScaleY come right
            // after the text height, which is the only difference from the version 1 layout.
            if (serializeVersion >= IxtadorVersions.TEXT_STRING)
            {
                base.Serialize(writer, serializeVersion);

                // Each reference field is preceded by a presence flag, so null round-trips as null
                // rather than an empty value.
                if (this.textString == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.textString);
                }

                if (this.origin == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    this.origin.Serialize(writer);
                }

                if (this.fontFaceName == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.fontFaceName);
                }

                writer.Write((Int32)this.fontStyle);
                writer.Write(this.textHeight);
                writer.Write(this.scaleXaboutOrigin);
                writer.Write(this.scaleYaboutOrigin);
                writer.Write(this.charInterchar);
                writer.Write(this.characterAngle);
                writer.Write(this.charOrientation);
                writer.Write(this.characterDeltaX);
                writer.Write(this.characterDeltaY);

                writer.Write(this.autoKern);
                writer.Write(this.backwards);
                writer.Write(this.upsideDown);
                writer.Write(this.includeCharacterBorder);

                if (this.hatchPatterns == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(this.hatchPatterns.Count);
                    for (int i = 0; i < this.hatchPatterns.Count; i += 1)
                    {
                        if (this.hatchPatterns[i] == null)
                        {
                            writer.Write(false);
                        }
                        else
                        {
                            writer.Write(true);
                            // The style is written before the pattern body so the reader can
                            // construct the right subclass before that subclass reads its own
                            // fields.
                            writer.Write((Int32)this.hatchPatterns[i].Style);
                            this.hatchPatterns[i].Serialize(writer, serializeVersion);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes to type IxtadorSimpleText.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Loading mirrors Serialize: FIRST and older go through Deserialize_Ver1. Versions in
            // between read nothing and leave the shape unchanged.
            if (deserializeVersion <= IxtadorVersions.FIRST)
            {
                this.Deserialize_Ver1(reader, deserializeVersion);
                return;
            }

            if (deserializeVersion >= IxtadorVersions.TEXT_STRING)
            {
                base.Deserialize(reader, deserializeVersion);

                if (reader.ReadBoolean())
                {
                    this.textString = reader.ReadString();
                }
                else
                {
                    this.textString = null;
                }

                if (reader.ReadBoolean())
                {
                    // The origin is filled in place, so this needs the existing origin object. A
                    // stream with a present flag after an earlier null origin would throw here.
                    this.origin.Deserialize(reader);
                }
                else
                {
                    this.origin = null;
                }

                if (reader.ReadBoolean())
                {
                    this.fontFaceName = reader.ReadString();
                }
                else
                {
                    this.fontFaceName = null;
                }

                this.fontStyle = (FontStyle)reader.ReadInt32();
                this.textHeight = reader.ReadSingle();
                this.scaleXaboutOrigin = reader.ReadSingle();
                this.scaleYaboutOrigin = reader.ReadSingle();
                this.charInterchar = reader.ReadSingle();
                this.characterAngle = reader.ReadSingle();
                this.charOrientation = reader.ReadSingle();
                this.characterDeltaX = reader.ReadSingle();
                this.characterDeltaY = reader.ReadSingle();

                this.autoKern = reader.ReadBoolean();
                this.backwards = reader.ReadBoolean();
                this.upsideDown = reader.ReadBoolean();
                this.includeCharacterBorder = reader.ReadBoolean();

                // If the flag is false, the current pattern list is kept as it is rather than
                // cleared.
                if (reader.ReadBoolean())
                {
                    this.hatchPatterns = new List<HatchPattern>();
                    int listCount = reader.ReadInt32();
                    for (int i = 0; i < listCount; i += 1)
                    {
                        if (reader.ReadBoolean())
                        {
                            HatchingStyle style = (HatchingStyle)reader.ReadInt32();
                            HatchPattern pattern = null;
                            // An unrecognized style value leaves pattern null, and the Deserialize
                            // call below then throws NullReferenceException.
                            switch (style)
                            {
                                case HatchingStyle.Line:
                                    pattern = new HatchPatternLine();
                                    break;
                                case HatchingStyle.Offset:
                                    pattern = new HatchPatternOffset();
                                    break;
                                case HatchingStyle.InsideOutside:
                                    pattern = new HatchPatternOffsetInOut();
                                    break;
                                case HatchingStyle.Helix:
                                    pattern = new HatchPatternHelix();
                                    break;
                            }

                            pattern.Deserialize(reader, deserializeVersion);
                            this.hatchPatterns.Add(pattern);
                        }
                        else
                        {
                            this.hatchPatterns.Add(null);
                        }
                    }
                }

                // Loaded fields are set directly, bypassing the setters, so the cache has to be
                // marked invalid explicitly here.
                this.invalidateDataDeserialized = true;
            }
        }

        #endregion "interface functions"
    }
}
