using System;
using System.Drawing.Drawing2D;
using System.IO;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Text shape whose outline, cursor data and bounds are computed lazily and cached; any setter
    /// that changes layout input sets m_invalidate so the next read recomputes.
    /// </summary>
    public class IxtadorText : IxtadorShape, IBinarySerializable
    {
        // keep these in case the client tries to modify the text location afterwards
        private string m_text;
        private IxtadorPoint m_textLocation;
        
        // the clientRectangle in window coords that the text will be fitted into
        private float m_textBoxHeight;
        
        // the CbnBoxWidth is in window coords. This is used for fixed width text layout. If
        // the text lines are wider than this, there will be s small amount of clipping
        private float m_textBoxWidth;

        // the (clockwise) angle in which to rotate the test (in degrees)
        private float m_textAngle;

        // additional scale factor for width and height
        private float m_scaleX;
        private float m_scaleY;

        //the (counter-clockwise) angle in which to slant the text (in degrees)
        private float m_italicAngle;
        
        private TextHorizontalAlign m_horizontalAlign;
        private TextVerticalAlign m_verticalAlign;

        private bool m_wordWrap;
        
        private float m_lineSpace;
        private TextLineSpaceStyle m_lineSpaceStyle;

        // returned by the call to Text.Calculate, cached by this IxtadorText object
        private int[] m_loadedData;

        /// <summary>
        /// True means m_loadedData, m_cursorPositionData and the cbn points are stale;
        /// UpdateLoadedData clears it only after a full recompute.
        /// </summary>
        private bool m_invalidate;

        // the cbn in window units
        private IxtadorPoint m_cbnLowerLeft;
        /// <summary>
        /// Both cbn points are set to null together when the computed data yields no bounds, so
        /// callers must handle a null pair.
        /// </summary>
        private IxtadorPoint m_cbnUpperRight;

        //cursor position data with text coordinate
        private CursorPosition[] m_cursorPositionData;

        //Arrow number of each Outline node
        int[]  m_indexArray;

        // Control direction of Path Continuity Correction.
        private MarkingOrder m_MarkingOrder;

        // Transformation Matrix using for AttributeExpressText feature
        private Matrix m_transformationMatrix;

        // Inverse of the transformation matrix
        private Matrix m_inverseTransformationMatrix;

        /// <summary>
        /// Versions 2 and 3 have no constant of their own and are handled by the same branch as
        /// version 1 through the "&lt;= SERIALIZE_VERSION4" checks.
        /// </summary>
        private const float SERIALIZE_VERSION1 = 1.0f;
        private const float SERIALIZE_VERSION4 = 4.0f;
        private const float SERIALIZE_VERSION5 = 5.0f;
        private const float SERIALIZE_VERSION6 = 6.0f;
        private const float SERIALIZE_VERSION7 = 7.0f;
        private const float SERIALIZE_VERSION8 = 8.0f;

        /// <summary>
        /// Defaults give an unscaled, unrotated, left and baseline aligned text with single line
        /// spacing and identity matrices, and start invalidated so the first read computes data.
        /// </summary>
        public IxtadorText() : base()
        {
            m_invalidate = true;
            m_textLocation = new IxtadorPoint();
            m_scaleX = 1;
            m_scaleY = 1;
            m_verticalAlign = TextVerticalAlign.Baseline;
            m_horizontalAlign = TextHorizontalAlign.Left;
            m_lineSpace = 1.0f;
            LineSpaceStyle = TextLineSpaceStyle.AbsoluteToBaseline;
            m_cbnLowerLeft = new IxtadorPoint();
            m_cbnUpperRight = new IxtadorPoint();
            MarkingOrder = MarkingOrder.AutoDetect;
            // The inverse is set before TransformationMatrix so it is never null, although the
            // TransformationMatrix setter replaces it right away.
            InverseTransformationMatrix = new Matrix();
            TransformationMatrix =  new Matrix();
            // Called last because it is a base class step that may depend on the fields set above.
            SetReferencePointStyle(ReferencePositionStyle.UpperLeft, false);
        }

        /// <summary>
        /// A getter/setter for the textbox height.
        /// </summary>
        public float TextBoxHeight
        {
            get 
            {
                return this.m_textBoxHeight; 
            }
            set
            {
                if (this.m_textBoxHeight != value)
                {
                    this.m_textBoxHeight = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the textbox width.
        /// </summary>
        public float TextBoxWidth
        {
            get 
            {
                return this.m_textBoxWidth; 
            }
            set
            {
                if (this.m_textBoxWidth != value)
                {
                    this.m_textBoxWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the X-axis scale angle style.
        /// </summary>
        public float ScaleX
        {
            get { return m_scaleX; }
            set
            {
                if (m_scaleX != value)
                {
                    m_scaleX = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the Y-axis scale angle style.
        /// </summary>
        public float ScaleY
        {
            get { return m_scaleY; }
            set
            {
                if (m_scaleY != value)
                {
                    m_scaleY = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the string of text.
        /// </summary>
        public string Text
        {
            get 
            {
                return this.m_text; 
            }
            set
            {
                if (this.m_text != value)
                {
                    this.m_text = value;
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// The text's values under TextUtil's names. Its TransformationMatrix holds every
        /// transform, mirroring included, so the separate mirroring is the identity;
        /// GetTransformationMatrix gives a copy the caller may dispose.
        /// </summary>
        public string RtfText { get { return Text; } set { Text = value; } }
        public float ObliqueAngle { get { return ItalicAngle; } set { ItalicAngle = value; } }
        public TextHorizontalAlign HorizontalAlignment { get { return HorizontalAlign; } set { HorizontalAlign = value; } }
        public TextVerticalAlign VerticalAlignment { get { return VerticalAlign; } set { VerticalAlign = value; } }
        public bool WordWrapping { get { return WordWrap; } set { WordWrap = value; } }
        public Matrix GetTransformationMatrix() { return TransformationMatrix.Clone(); }
        public Matrix MirroringMatrix { get { return new Matrix(); } }
        public System.Collections.Generic.List<IxtadorShape> OutlineShapes { get { return TextUtil.ConvertTextDataToShapes(GetLoadedData(), TransformationMatrix, this); } }

        /// <summary>
        /// A getter for the text location.
        /// </summary>
        public IxtadorPointReadOnly Location
        {
            get { return m_textLocation.Clone(); }
        }

        /// <summary>
        /// A getter/setter for the text angle style.
        /// </summary>
        public float TextAngle
        {
            get { return m_textAngle; }
            set
            {
                if (m_textAngle != value)
                {
                    m_textAngle = value;
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// A getter/setter for the text Italic angle style.
        /// </summary>
        public float ItalicAngle
        {
            get { return m_italicAngle; }
            set
            {
                if (m_italicAngle != value)
                {
                    m_italicAngle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the horizontal align setting.
        /// </summary>
        public TextHorizontalAlign HorizontalAlign
        {
            get { return m_horizontalAlign; }
            set
            {
                if (m_horizontalAlign != value)
                {
                    m_horizontalAlign = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the vertical align setting.
        /// </summary>
        public TextVerticalAlign VerticalAlign
        {
            get { return m_verticalAlign; }
            set
            {
                if (m_verticalAlign != value)
                {
                    m_verticalAlign = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter/setter for the Word Wrap stype.
        /// </summary>
        public bool WordWrap
        {
            get { return m_wordWrap; }
            set
            {
                if (m_wordWrap != value)
                {
                    m_wordWrap = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A getter for the text bounds (cbn).
        /// </summary>
        public IxtadorPointReadOnly CbnLowerLeft
        {
            get 
            {
                UpdateLoadedData();
                return (m_cbnLowerLeft == null) ? null : m_cbnLowerLeft.Clone(); 
            }
        }

        /// <summary>
        /// A getter for the text bounds (cbn).
        /// </summary>
        public IxtadorPointReadOnly CbnUpperRight
        {
            get
            {
                UpdateLoadedData();
                return (m_cbnUpperRight == null) ? null : m_cbnUpperRight.Clone(); 
            }
        }

        /// <summary>
        /// A getter/setter for the line space style setting.
        /// </summary>
        public TextLineSpaceStyle LineSpaceStyle
        {
            get { return m_lineSpaceStyle; }
            // Unlike the other setters this one invalidates even when the value is unchanged, so
            // assigning the same style still forces a recompute.
            set 
            { 
                m_lineSpaceStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// A getter/setter for the line space setting.
        /// </summary>
        public float LineSpace
        {
            get { return m_lineSpace; }
            // Always invalidates, even when the value is unchanged.
            set 
            { 
                m_lineSpace = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Control direction of Path Continuity Correction.
        /// </summary>
        public MarkingOrder MarkingOrder
        {           
            get { return m_MarkingOrder; }
            // Changing the marking order does not invalidate, although UpdateLoadedData passes it
            // to the calculation; set it before the data is first read or call
            // InvalidateLoadedData.
            set { this.m_MarkingOrder = value; }
        }
        /// <summary>
        /// Gets or sets the upper left and lower right corners of the text's alignment box, in its
        /// unrotated frame; null when the text has none.
        /// </summary>
        public IxtadorPoint UpLeftBoundaryPoint { get; set; }

        public IxtadorPoint LowRightBoundaryPoint { get; set; }

        /// <summary>
        /// Transformation Matrix used for text Affine Transform; 
        /// </summary>
        public Matrix TransformationMatrix
        {
            get { return m_transformationMatrix; }
            // Requires a non-null matrix. The given instance is kept by reference, so later
            // changes by the caller change this shape's transform without updating the inverse.
            set { m_transformationMatrix = value;
                  // clone the original one to avoid the external input modify the matrix finally 
                  Matrix newTransformationMatrix = value.Clone();
                  // Matrix.Invert throws if the matrix is singular, for example a zero scale, so
                  // such a matrix cannot be assigned.
                  newTransformationMatrix.Invert();
                  InverseTransformationMatrix = newTransformationMatrix;
            }
        }

        /// <summary>
        /// Transformation Matrix which generated from the TransformationMatrix property;
        /// THis is the inverse matrix of the TransformationMatrix property; 
        /// </summary>
        public Matrix InverseTransformationMatrix { 
            get
            {
                return m_inverseTransformationMatrix;
            }
            private  set
            {
                m_inverseTransformationMatrix = value;
            } 
        }

        #region members the manipulators use

        /// <summary>
        /// The text's values under the names the text manipulator gives them: its position and
        /// rotation, its slant (RatioArc) and its character height and width scales, which are the
        /// text's ScaleX and ScaleY in the order the scale helpers of TextUtil take them; the text
        /// height is the height of the box the text is fitted into.
        /// </summary>
        public IxtadorPointReadOnly Position { get { return Location; } }
        public IxtadorPoint TextPosition { set { SetLocation(value); } }
        public float TextRotation { get { return TextAngle; } set { TextAngle = value; } }
        public float Rotation { get { return TextAngle; } set { TextAngle = value; } }
        public void SetPosition(IxtadorPoint textLocation) { SetLocation(textLocation); }
        public float Width { get { return TextBoxWidth; } set { TextBoxWidth = value; } }
        public float Height { get { return TextBoxHeight; } set { TextBoxHeight = value; } }
        public IxtadorPoint InsertPt { get { return new IxtadorPoint(Location); } set { SetLocation(value); } }
        public float WidthFactor { get { return ScaleX; } set { ScaleX = value; } }
        public float HeightFactor { get { return ScaleY; } set { ScaleY = value; } }
        public void MyBoundingBoxCalc() { InvalidateLoadedData(); }
        public float RatioArc { get { return ItalicAngle; } set { ItalicAngle = value; } }
        public float TextCharHeight { get { return ScaleX; } set { ScaleX = value; } }
        public float TextCharWidth { get { return ScaleY; } set { ScaleY = value; } }
        public float TextHeight { get { return TextBoxHeight; } set { TextBoxHeight = value; } }

        /// <summary>
        /// Values the text manipulator scales that the text holds nowhere else (its font sizes
        /// are in the text itself): held as they are set.
        /// </summary>
        /// <summary>
        /// Font units per character height of the engine's outline data (the em square): 1000
        /// units, the PostScript em.
        /// </summary>
        public const float FontUnitSize = 1000f;

        public float TextEmSize { get; set; }
        public FontSizeType FontSizeType { get; set; }
        public float CharacterHeightInViewPort { get; set; }

        #endregion

        /// <summary>
        /// Reads the layout written by SerializeOldFormat; fields must be read in exactly the order
        /// they were written. Versions above 1 and up to 4 read nothing here, so the stream is left
        /// where it was.
        /// </summary>
        private void DeserializeOldFormat(BinaryReader reader, float version)
        {
            if (version <= SERIALIZE_VERSION1)
            {
                base.Deserialize(reader, version);
                // Text is stored behind a presence flag, so a null text round-trips as null.
                m_text = reader.ReadBoolean() ? reader.ReadString() : null;
                if (reader.ReadBoolean())
                {
                    // Reads into the existing point object; a shape whose location was set to null
                    // by an earlier load would throw here.
                    m_textLocation.Deserialize(reader);
                }
                else
                {
                    m_textLocation = null;
                }
                m_textBoxHeight = reader.ReadSingle();
                m_textBoxWidth = reader.ReadSingle();
                m_textAngle = reader.ReadSingle();
                m_scaleX = reader.ReadSingle();
                m_scaleY = reader.ReadSingle();
                m_italicAngle = reader.ReadSingle();
                m_horizontalAlign = (TextHorizontalAlign)reader.ReadInt32();
                m_verticalAlign = (TextVerticalAlign)reader.ReadInt32();
                m_wordWrap = reader.ReadBoolean();
                m_lineSpace = reader.ReadSingle();
                m_lineSpaceStyle = (TextLineSpaceStyle)reader.ReadInt32();
            }
        }

        /// <summary>
        /// Writes nothing for versions above 1 and up to 4, which pairs with DeserializeOldFormat
        /// reading nothing for those versions.
        /// </summary>
        private void SerializeOldFormat(BinaryWriter writer, float version)
        {
            if (version <= SERIALIZE_VERSION1)
            {
                base.Serialize(writer, version);
                if (m_text == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    writer.Write(m_text);
                }

                if (m_textLocation == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    m_textLocation.Serialize(writer);
                }
                
                writer.Write(m_textBoxHeight);
                writer.Write(m_textBoxWidth);
                writer.Write(m_textAngle);
                writer.Write(m_scaleX);
                writer.Write(m_scaleY);
                writer.Write(m_italicAngle);
                writer.Write((int)m_horizontalAlign);
                writer.Write((int)m_verticalAlign);
                writer.Write(m_wordWrap);
                writer.Write(m_lineSpace);
                writer.Write((int)m_lineSpaceStyle);
            }
        }

        /// <summary>
        /// Copies layout settings and clones the matrix so the two shapes never share a transform;
        /// location and cached data are not copied and are rebuilt after the Invalidate below.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorText sourceText = (IxtadorText)sourceShape;
            // Goes through the property, which calls Invalidate when the text changes; the other
            // fields are assigned directly and rely on the explicit Invalidate call at the end.
            this.Text = sourceText.Text;
            this.m_textBoxHeight = sourceText.TextBoxHeight;
            this.m_textBoxWidth = sourceText.TextBoxWidth;
            this.m_textAngle = sourceText.TextAngle;
            this.m_scaleX = sourceText.ScaleX;
            this.m_scaleY = sourceText.ScaleY;
            this.m_italicAngle = sourceText.ItalicAngle;
            this.m_verticalAlign = sourceText.VerticalAlign;
            this.m_horizontalAlign = sourceText.HorizontalAlign;
            this.m_wordWrap = sourceText.WordWrap;
            this.m_lineSpace = sourceText.LineSpace;
            this.LineSpaceStyle = sourceText.LineSpaceStyle;
            this.MarkingOrder = sourceText.MarkingOrder;
            // Cloned because the TransformationMatrix setter keeps the instance it is given.
            this.TransformationMatrix = sourceText.TransformationMatrix.Clone();

            this.Invalidate();
        }


        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Text; }
        }

        /// <summary>
        /// Marks the cache stale without recomputing; work is deferred until a getter calls
        /// UpdateLoadedData.
        /// </summary>
        public void Invalidate() { InvalidateLoadedData(); }

        public void InvalidateLoadedData()
        {
            m_invalidate = true;
        }

        /// <summary>
        /// Recomputes outline data, cursor positions and bounds in one native engraving job when
        /// invalidated; the job must be created before Calculate and SetupCursor and destroyed
        /// after both, and an exception between create and destroy leaves it undestroyed.
        /// </summary>
        public void UpdateLoadedData()
        {
            if (m_invalidate)
            {
                nint engravingJob;
                engravingJob = Ixtador.Framework.Native.TextNativeMethods.CreateAndInitializeTextHandle();

                // Sized from the attribute size table entry for Text; Calculate fills it but it is
                // not kept after this call.
                float[] info = new float[AttributesSizes.ATT_SIZE_SHAPE_TEXT[(int)eAttributeName.Text]];
                m_loadedData = TextUtil.GetTextData(engravingJob, m_text, this.m_textBoxWidth,
                    this.m_textBoxHeight, this.m_italicAngle, this.m_textAngle, this.m_scaleX, this.m_scaleY,
                    this.m_horizontalAlign, this.m_verticalAlign, this.m_wordWrap, this.m_lineSpace,
                    this.MarkingOrder, this.m_lineSpaceStyle, info);

                float numberOfArrows; // not used here
                m_cursorPositionData = TextUtil.GetCaretPositionData(engravingJob, out numberOfArrows);

                Ixtador.Framework.Native.TextNativeMethods.ReleaseTextHandle(engravingJob);

                IxtadorPoint cbnLowerLeft = IxtadorPoint.Create();
                IxtadorPoint cbnUpperRight = IxtadorPoint.Create();
                // New points are built first and only stored when bounds exist, so a failed lookup
                // never leaves half-updated bounds.
                if (LogoUtil.Boundary(m_loadedData, cbnLowerLeft, cbnUpperRight))
                {
                    this.m_cbnLowerLeft = cbnLowerLeft;
                    this.m_cbnUpperRight = cbnUpperRight;
                }
                else
                {
                    this.m_cbnLowerLeft = null;
                    this.m_cbnUpperRight = null;
                }
                
                // Cleared last so an exception above leaves the cache marked stale and the next
                // read retries.
                m_invalidate = false;
            }
        }

        public int[] GetLoadedData()
        {
            UpdateLoadedData();
            return m_loadedData;
        }

        public CursorPosition[] GetCursorPositionData()
        {
            UpdateLoadedData();
            return m_cursorPositionData;
        }

        /// <summary>
        /// Copies the coordinates into the existing point instead of keeping the caller's object,
        /// so later changes by the caller do not move the text; it does not invalidate the cached
        /// data.
        /// </summary>
        public void SetLocation(IxtadorPoint textLocation)
        {
            IxtadorPoint.Assign(m_textLocation, textLocation);
        }

        /// <summary>
        /// m_indexArray is never assigned in this class, so this returns null unless something else
        /// sets it.
        /// </summary>
        public int[] GetIndexArrayData()
        {
            UpdateLoadedData();
            return m_indexArray;
        }

        #region IBinarySerializable Members

        /// <summary>
        /// The branch order decides the format: "&lt;= 4" goes to the old format, and every version
        /// of 5 or more takes the second branch, so the "6" branch is never reached and
        /// MarkingOrder is written only by the version 8 block. Deserialize must mirror this order
        /// exactly.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            if (serializeVersion <= SERIALIZE_VERSION4)
            {
                SerializeOldFormat(writer, serializeVersion);
            }
            else if (serializeVersion >= SERIALIZE_VERSION5)
            {
                base.Serialize(writer, serializeVersion);
                // Written without a presence flag, so a null m_text is
                // written as an empty string from version 5 onward.
                writer.Write(m_text ?? string.Empty);
                if (m_textLocation == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    m_textLocation.Serialize(writer);
                }
                writer.Write(m_textBoxHeight);
                writer.Write(m_textBoxWidth);
                writer.Write(m_textAngle);
                writer.Write(m_scaleX);
                writer.Write(m_scaleY);
                writer.Write(m_italicAngle);
                writer.Write((int)m_horizontalAlign);
                writer.Write((int)m_verticalAlign);
                writer.Write(m_wordWrap);
                writer.Write(m_lineSpace);
                writer.Write((int)m_lineSpaceStyle);
            }
            else if (serializeVersion >= SERIALIZE_VERSION6)
            {
                base.Serialize(writer, serializeVersion);
                writer.Write(m_text);
                if (m_textLocation == null)
                {
                    writer.Write(false);
                }
                else
                {
                    writer.Write(true);
                    m_textLocation.Serialize(writer);
                }
                writer.Write(m_textBoxHeight);
                writer.Write(m_textBoxWidth);
                writer.Write(m_textAngle);
                writer.Write(m_scaleX);
                writer.Write(m_scaleY);
                writer.Write(m_italicAngle);
                writer.Write((int)m_horizontalAlign);
                writer.Write((int)m_verticalAlign);
                writer.Write(m_wordWrap);
                writer.Write(m_lineSpace);
                writer.Write((int)m_lineSpaceStyle);
                writer.Write((int)MarkingOrder);
            }
            // Adds to whatever the branches above wrote; the six elements are written in the order
            // Matrix.Elements returns them: m11, m12, m21, m22, dx, dy.
            if (serializeVersion >= SERIALIZE_VERSION7)
            {
                // Write Tranformation Matrix;
                writer.Write(m_transformationMatrix.Elements[0]);
                writer.Write(m_transformationMatrix.Elements[1]);
                writer.Write(m_transformationMatrix.Elements[2]);
                writer.Write(m_transformationMatrix.Elements[3]);
                writer.Write(m_transformationMatrix.Elements[4]);
                writer.Write(m_transformationMatrix.Elements[5]);
            }
            if (serializeVersion >= SERIALIZE_VERSION8)
            {
                // Write MarkingOring;
                writer.Write((int)MarkingOrder);
            }
        }

        /// <summary>
        /// Mirrors Serialize: versions up to 4 use the old format, every version of 5 or more takes
        /// the next branch, then the matrix for 7+ and the marking order for 8+.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            if (deserializeVersion <= SERIALIZE_VERSION4)
            {
                DeserializeOldFormat(reader, deserializeVersion);
            }
            else if (deserializeVersion >= SERIALIZE_VERSION5)
            {
                base.Deserialize(reader, deserializeVersion);
                // Version 5+ text has no presence flag, matching Serialize.
                m_text = reader.ReadString();
                if (reader.ReadBoolean())
                {
                    m_textLocation.Deserialize(reader);
                }
                else 
                {
                    m_textLocation = null;
                }
                m_textBoxHeight = reader.ReadSingle();
                m_textBoxWidth = reader.ReadSingle();
                m_textAngle = reader.ReadSingle();
                m_scaleX = reader.ReadSingle();
                m_scaleY = reader.ReadSingle();
                m_italicAngle = reader.ReadSingle();
                m_horizontalAlign = (TextHorizontalAlign)reader.ReadInt32();
                m_verticalAlign = (TextVerticalAlign)reader.ReadInt32();
                m_wordWrap = reader.ReadBoolean();
                m_lineSpace = reader.ReadSingle();
                m_lineSpaceStyle = (TextLineSpaceStyle)reader.ReadInt32();
            }
            else if (deserializeVersion >= SERIALIZE_VERSION6)
            {
                base.Deserialize(reader, deserializeVersion);
                m_text = reader.ReadString();
                if (reader.ReadBoolean())
                {
                    m_textLocation.Deserialize(reader);
                }
                else 
                {
                    m_textLocation = null;
                }
                m_textBoxHeight = reader.ReadSingle();
                m_textBoxWidth = reader.ReadSingle();
                m_textAngle = reader.ReadSingle();
                m_scaleX = reader.ReadSingle();
                m_scaleY = reader.ReadSingle();
                m_italicAngle = reader.ReadSingle();
                m_horizontalAlign = (TextHorizontalAlign)reader.ReadInt32();
                m_verticalAlign = (TextVerticalAlign)reader.ReadInt32();
                m_wordWrap = reader.ReadBoolean();
                m_lineSpace = reader.ReadSingle();
                m_lineSpaceStyle = (TextLineSpaceStyle)reader.ReadInt32();
                MarkingOrder = (MarkingOrder)reader.ReadInt32();
            }
            // Read Transformation Matrix
            if (deserializeVersion >= SERIALIZE_VERSION7)
            {
                // Make new Matrix;
                TransformationMatrix = new Matrix();
                float m11 = reader.ReadSingle();
                // The second value read is the element written second, which the Matrix
                // constructor takes as m12; the local names do not change which constructor
                // argument each value goes to.
                float m21 = reader.ReadSingle();
                float m12 = reader.ReadSingle();
                float m22 = reader.ReadSingle();
                float dx  = reader.ReadSingle();
                float dy  = reader.ReadSingle();
                TransformationMatrix= new System.Drawing.Drawing2D.Matrix(m11, m21, m12, m22, dx, dy);
            }
            // Read Marking Order
            if (deserializeVersion >= SERIALIZE_VERSION8)
            {
                // This is the only marking order read for versions 8 and up, because the "6"
                // branch is never reached.
                MarkingOrder = (MarkingOrder)reader.ReadInt32();
            }
        }

        #endregion	
	
	}
}
