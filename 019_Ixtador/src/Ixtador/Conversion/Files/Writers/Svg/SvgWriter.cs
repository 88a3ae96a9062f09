/*
 * Turns shape documents into output through three groups of types. SvgWriterSetting holds SVG
 * output options, and the abstract SviWriter writes a binary stream: a header with an ID, version,
 * export time, bounding box and strings, then one command per shape, then an end marker. Each
 * shape is cloned and multiplied by a scale worked out once per run from the caller or the Scale
 * property and the document unit. Shapes that have no matching abstract command are broken into
 * simpler shapes and sent back through WriteShape. The App.Fonts namespace adds internal enums and
 * two small interfaces used elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using App.Fonts;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Writers.Svg
{
    /// <summary>
    /// Svg writer writer setting
    /// </summary>
    public sealed class SvgWriterSetting : WriterSetting
    {
        #region prvate member

        /// <summary>
        /// The constructor sets _strokeWidth to 0.02 and _writingCoordinateType to Absolute, but
        /// never assigns _description, so FileDescription returns null until a caller sets it.
        /// </summary>
        private float _strokeWidth;
        private Ixtador.Conversion.Files.Misc.WritingCoordinateType _writingCoordinateType;
        private string _description;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SvgWriterSetting() : base()
        {
            _writingCoordinateType = Ixtador.Conversion.Files.Misc.WritingCoordinateType.Absolute;
            _strokeWidth = 0.02f;

        }

        #endregion

        #region Public property
        /// <summary>
        /// Gets or sets the stroke width.
        /// </summary>
        public float StrokeWidth
        {
            get { return _strokeWidth; }
            set { _strokeWidth = value; }
        }


        /// <summary>
        /// Gets or sets the coordinate type used for writing.
        /// </summary>
        public Ixtador.Conversion.Files.Misc.WritingCoordinateType CoordinateTypeOfWriting
        {
            get { return _writingCoordinateType; }
            set { _writingCoordinateType = value; }
        }


        /// <summary>
        /// Gets or sets the description of the Svg file.
        /// </summary>
        public string FileDescription
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion



    }
}
namespace Ixtador.Conversion.Files.Writers
{
    /// <summary>
    /// SVI internal file writer abstract class.
    /// </summary>
    public abstract class SviWriter : FileWriter
    {
        #region Private member constants

        /// <summary>
        /// ID of the Internal File
        /// </summary>
        private const uint SVI_ID = 4293895194;

        /// <summary>
        /// Special ID to check of correct reading -> is stored at the end of storing data
        /// </summary>
        private const int END_OF_FILE_ID = 1;

        #endregion

        #region Private member variables

        /// <summary>
        /// The description of the Svi file.
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// The binary writer.
        /// </summary>
        private BinaryWriter _writer;

        /// <summary>
        /// Indicates the written level.
        /// </summary>
        private Ixtador.Conversion.Files.Writers.Svi.FileWritingLevel _writingLevel;

        /// <summary>
        /// Scale .
        /// </summary>
        private float _scale;

        /// <summary>
        /// Version of the Svi file.
        /// </summary>
        private float _sviVersion;

        /// <summary>
        /// IsFloatArray
        /// </summary>
        private bool _isFloatArray;

        /// <summary>
        /// IsScaling
        /// </summary>
        private bool _isScaling;

        /// <summary>
        /// float[]
        /// </summary>
        private float[] _floatArray;

        /// <summary>
        /// int[]
        /// </summary>
        private int[] _intArray;
        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected SviWriter()
        {
            _description = string.Empty;
            // Parsing with InvariantCulture reads the decimal point in the resource string the
            // same way under every thread culture; this float becomes the second header field.
            _sviVersion = Convert.ToSingle(ResourceStrings.SviWriterLatestVersion, CultureInfo.InvariantCulture);

            // OnBeforeWritingShapes casts WriterSettingInstance to SviWriterSetting, so if a
            // setting of any other type is assigned later, that cast throws InvalidCastException.
            WriterSettingInstance = new Ixtador.Conversion.Files.Writers.Svi.SviWriterSetting();
        }

        #endregion

        #region Protected properties
        /// <summary>
        /// Gets the binary writer.
        /// </summary>
        protected BinaryWriter Writer
        {
            // Null until Initialize succeeds; OnBeforeWritingShapes and OnAfterWrittenShapes check
            // for null and skip their writes when it is.
            get { return _writer; }
        }

        /// <summary>
        /// Gets whether it is the float array or not.
        /// </summary>
        protected bool IsFloatArray
        {
            // True after either WriteFloatArray overload and false after either WriteIntArray
            // overload; the value stays until the next of these calls.
            get { return _isFloatArray; }
        }
        #endregion

        #region Public method declaration
        /// <summary>
        /// Write the float array.
        /// </summary>
        /// <returns>If this process has succeeded, returns the float array; otherwise null.</returns>
        public float[] WriteFloatArray(Ixtador.Framework.Shapes.ShapeDocument shapeDocument, float scale)
        {
            bool ret = false;

            // Stored before ExportArray runs because OnBeforeWritingShapes and every shape method
            // read _scale during the export.
            _scale = scale;

            _isFloatArray = true;


            // With _isScaling set, OnBeforeWritingShapes keeps the scale passed here instead of
            // the Scale property, though ScaleAccordingToUnit still multiplies it for non-inch
            // documents.
            _isScaling = true;
            ret = ExportArray(shapeDocument);

            // On success this returns whatever array was last handed to SetFloatArray, so the
            // result is null if no SetFloatArray call has happened.
            if (ret)
            {
                return _floatArray;
            }

            return null;
        }

        /// <summary>
        /// Write the int array.
        /// </summary>
        /// <returns>If this process has succeeded, returns the int array; otherwise null.</returns>
        public int[] WriteIntArray(Ixtador.Framework.Shapes.ShapeDocument shapeDocument, float scale)
        {
            bool ret = false;

            _scale = scale;

            _isFloatArray = false;


            _isScaling = true;


            // Same flow as the float overload, but on success the result comes from the field
            // filled by SetIntArray.
            ret = ExportArray(shapeDocument);

            if (ret)
            {
                return _intArray;
            }

            return null;
        }

        /// <summary>
        /// Write the float array.
        /// </summary>
        /// <param name="shapeList">The shape collection.</param>
        /// <param name="unit">unit.</param>
        /// <returns>If this process has succeeded, returns the float array; otherwise null.</returns>
        public float[] WriteFloatArray(IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> shapeList, Ixtador.Framework.Unit unit, float scale)
        {
            // Wraps a loose shape collection in a new document so the same ExportArray path can be
            // used as for a full document.
            Ixtador.Framework.Shapes.ShapeDocument document = new Ixtador.Framework.Shapes.ShapeDocument();
            bool ret = false;

            _scale = scale;

            _isFloatArray = true;


            _isScaling = true;

            // Set before exporting because ScaleAccordingToUnit reads the document's Units to
            // decide whether to multiply the scale.
            document.Units = unit;


            // Every shape goes into LayerList[0], which this code requires a new ShapeDocument to
            // already contain.
            document.LayerList[0].AddShapes(shapeList);
            ret = ExportArray(document);

            if (ret)
            {
                return _floatArray;
            }

            return null;
        }

        /// <summary>
        /// Write the int array.
        /// </summary>
        /// <param name="shapeList">The shape collection.</param>
        /// <param name="unit">unit.</param>
        /// <returns>If this process has succeeded, returns the int array; otherwise null.</returns>
        public int[] WriteIntArray(IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> shapeList, Ixtador.Framework.Unit unit, float scale)
        {
            Ixtador.Framework.Shapes.ShapeDocument document = new Ixtador.Framework.Shapes.ShapeDocument();


            bool ret = false;



            _isScaling = true;


            _isFloatArray = false;


            _scale = scale;
            _isFloatArray = false;

            document.Units = unit;

            document.LayerList[0].AddShapes(shapeList);
            // Same steps as the float overload; on success the result comes from the field filled
            // by SetIntArray.
            ret = ExportArray(document);

            if (ret)
            {
                return _intArray;
            }

            return null;
        }
        #endregion

        #region Protected method declaration

        /// <summary>
        /// Each of these receives a shape obtained from Clone that has already been multiplied by
        /// _scale, so implementations write coordinates as they receive them.
        /// </summary>
        protected abstract void WriteDotCommand(IxtadorDot dot);
        protected abstract void WriteLineCommand(IxtadorLine line);
        protected abstract void WritePolylineCommand(IxtadorPolyline polyline);
        protected abstract void WriteArcCommand(IxtadorEllipticalArc arc);
        protected abstract void WriteEllipticalArcCommand(IxtadorEllipticalArc ellipticalArc);
        protected abstract void WriteBezierCurveCommand(IxtadorBezierPath bezierCurve);

        #region Write shape expression

        protected override void WriteShapeDot(Ixtador.Framework.Shapes.IxtadorDot dot)
        {
            // Each shape method scales a clone rather than the passed shape; a dot scaled by 10 at
            // (1,2) reaches WriteDotCommand at (10,20).
            Ixtador.Framework.Shapes.IxtadorDot tmpDot = (Ixtador.Framework.Shapes.IxtadorDot)dot.Clone();

            tmpDot.Scale(_scale);

            WriteDotCommand(tmpDot);
        }

        protected override void WriteShapeLine(Ixtador.Framework.Shapes.IxtadorLine line)
        {
            Ixtador.Framework.Shapes.IxtadorLine tmpLine = (Ixtador.Framework.Shapes.IxtadorLine)line.Clone();

            tmpLine.Scale(_scale);

            WriteLineCommand(tmpLine);
        }

        /// <summary>
        /// Scaling happens before the vertex count check, so a line built from two vertices already
        /// carries scaled points and isn't scaled again. For example, (1,1)-(2,3) at scale 10 is
        /// written as a line (10,10)-(20,30); any count other than two is written as a polyline.
        /// </summary>
        protected override void WriteShapePolyline(Ixtador.Framework.Shapes.IxtadorPolyline polyline)
        {
            Ixtador.Framework.Shapes.IxtadorPolyline tmpPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)polyline.Clone();

            tmpPolyline.Scale(_scale);

            if (tmpPolyline.Vertices.Count == 2)
            {
                Ixtador.Framework.Shapes.IxtadorLine tmpLine = new Ixtador.Framework.Shapes.IxtadorLine();

                tmpLine.StartPoint = tmpPolyline.Vertices[0];
                tmpLine.EndPoint = tmpPolyline.Vertices[1];

                WriteLineCommand(tmpLine);
            }
            else
            {
                WritePolylineCommand(tmpPolyline);
            }
        }

        /// <summary>
        /// Ellipses and elliptical arcs share WriteEllipticalArc, while circles and circular arcs
        /// below share WriteArc; both helpers end in WriteArcCommand.
        /// </summary>
        protected override void WriteShapeEllipticalArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc ellipticalArc)
        {
            WriteEllipticalArc(ellipticalArc);
        }

        protected override void WriteShapeEllipse(Ixtador.Framework.Shapes.IxtadorEllipticalArc ellipse)
        {
            WriteEllipticalArc(ellipse);
        }

        protected override void WriteShapeCircularArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc circularArc)
        {
            WriteArc(circularArc);
        }

        protected override void WriteShapeCircle(Ixtador.Framework.Shapes.IxtadorEllipticalArc circle)
        {
            WriteArc(circle);
        }

        /// <summary>
        /// This clone is not scaled; WriteShapeAsPolyline explodes it and passes each resulting
        /// piece to WriteShape.
        /// </summary>
        protected override void WriteShapePath(Ixtador.Framework.Shapes.IxtadorPath path)
        {
            Ixtador.Framework.Shapes.IxtadorPath tmpPath;

            tmpPath = (Ixtador.Framework.Shapes.IxtadorPath)path.Clone();

            WriteShapeAsPolyline(tmpPath);
        }


        protected override void WriteShapeBezierPath(Ixtador.Framework.Shapes.IxtadorBezierPath bezierPath)
        {
            Ixtador.Framework.Shapes.IxtadorBezierPath tmpBezierPath = (Ixtador.Framework.Shapes.IxtadorBezierPath)bezierPath.Clone();

            // Only the AllVectors level keeps the Bezier path as a curve command; at every other
            // level the curve is exploded into simpler shapes.
            if (_writingLevel == Ixtador.Conversion.Files.Writers.Svi.FileWritingLevel.AllVectors)
            {
                tmpBezierPath.Scale(_scale);

                WriteBezierCurveCommand(tmpBezierPath);
            }
            else
            {
                WriteShapeAsPolyline(tmpBezierPath);
            }
        }

        /// <summary>
        /// Polar and rectangular arrays, texts, logos, path texts, spirals, simple texts and
        /// barcodes all follow the same route: clone, then explode without scaling here.
        /// </summary>
        protected override void WriteShapePolarArray(Ixtador.Framework.Shapes.IxtadorPolarArray polarArray)
        {
            Ixtador.Framework.Shapes.IxtadorPolarArray tmpPolarArray;

            tmpPolarArray = (Ixtador.Framework.Shapes.IxtadorPolarArray)polarArray.Clone();

            WriteShapeAsPolyline(tmpPolarArray);
        }

        protected override void WriteShapeRectangularArray(Ixtador.Framework.Shapes.IxtadorRectangularArray rectangularArray)
        {
            Ixtador.Framework.Shapes.IxtadorRectangularArray tmpRectangularArray;

            tmpRectangularArray = (Ixtador.Framework.Shapes.IxtadorRectangularArray)rectangularArray.Clone();

            WriteShapeAsPolyline(tmpRectangularArray);
        }

        protected override void WriteShapeText(Ixtador.Framework.Shapes.IxtadorText text)
        {
            Ixtador.Framework.Shapes.IxtadorText tmpText;

            tmpText = (Ixtador.Framework.Shapes.IxtadorText)text.Clone();

            WriteShapeAsPolyline(tmpText);
        }


        protected override void WriteShapeHatch(Ixtador.Framework.Shapes.IxtadorHatch hatch)
        {
            Ixtador.Framework.Shapes.IxtadorHatch tmpHatch;

            tmpHatch = (Ixtador.Framework.Shapes.IxtadorHatch)hatch.Clone();

            WriteShapeAsPolyline(tmpHatch);

            // Associativity is read from the original hatch, but the boundary shapes written come
            // from the clone, each going through WriteShape after the exploded hatch itself.
            if (hatch.Associativity)
            {
                foreach (Ixtador.Framework.Shapes.IxtadorShape shape in tmpHatch.BoundaryShapeList)
                {
                    WriteShape(shape);
                }
            }
        }

        protected override void WriteShapeGroup(Ixtador.Framework.Shapes.IxtadorGroup group)
        {

            Ixtador.Framework.Shapes.IxtadorGroup tmpGroup = (Ixtador.Framework.Shapes.IxtadorGroup)group.Clone();

            // Each child is dispatched through WriteShape, so nested groups are walked recursively
            // to any depth.
            foreach (Ixtador.Framework.Shapes.IxtadorShape shape in tmpGroup.ShapeList)
            {
                WriteShape(shape);
            }
        }

        /// <summary>
        /// Images produce no output.
        /// </summary>
        protected override void WriteShapeImage(Ixtador.Framework.Shapes.IxtadorImage image)
        {
            // no function is provided.
        }

        protected override void WriteShapeLogo(Ixtador.Framework.Shapes.IxtadorLogo logo)
        {
            Ixtador.Framework.Shapes.IxtadorLogo tmpLogo;

            tmpLogo = (Ixtador.Framework.Shapes.IxtadorLogo)logo.Clone();

            WriteShapeAsPolyline(tmpLogo);
        }

        protected override void WriteShapePathText(Ixtador.Framework.Shapes.IxtadorPathText pathText)
        {
            Ixtador.Framework.Shapes.IxtadorPathText tmpPathText;

            tmpPathText = (Ixtador.Framework.Shapes.IxtadorPathText)pathText.Clone();

            WriteShapeAsPolyline(tmpPathText);
        }

        protected override void WriteShapeSpiral(Ixtador.Framework.Shapes.IxtadorSpiral spiral)
        {
            Ixtador.Framework.Shapes.IxtadorSpiral tmpSpiral;

            tmpSpiral = (Ixtador.Framework.Shapes.IxtadorSpiral)spiral.Clone();

            WriteShapeAsPolyline(tmpSpiral);
        }

        protected override void WriteShapeSimpleText(Ixtador.Framework.Shapes.IxtadorSimpleText simpleText)
        {
            Ixtador.Framework.Shapes.IxtadorSimpleText tmpSimpleText;

            tmpSimpleText = (Ixtador.Framework.Shapes.IxtadorSimpleText)simpleText.Clone();

            WriteShapeAsPolyline(tmpSimpleText);
        }

        protected override void WriteShapeBarcode(Ixtador.Framework.Shapes.IxtadorBarcode barcode)
        {
            Ixtador.Framework.Shapes.IxtadorBarcode tmpBarcode;

            tmpBarcode = (Ixtador.Framework.Shapes.IxtadorBarcode)barcode.Clone();

            WriteShapeAsPolyline(tmpBarcode);
        }

        protected override void WriteShapeThreeDFace(Ixtador.Framework.Shapes.Ixtador3DFace threeDFace)
        {
            // The face becomes a closed triangle of four vertices, repeating the first corner at
            // the end; with four vertices it never takes the two-vertex line case, and
            // WriteShapePolyline clones and scales it.
            Ixtador.Framework.Shapes.IxtadorPolyline tmpPolyline = (Ixtador.Framework.Shapes.IxtadorPolyline)
                ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Polyline);

            tmpPolyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());
            tmpPolyline.Vertices.Add(threeDFace.SecondCornerPoint.Clone());
            tmpPolyline.Vertices.Add(threeDFace.ThirdCornerPoint.Clone());
            tmpPolyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());

            WriteShapePolyline(tmpPolyline);
        }

        #endregion

        /// <summary>
        /// Initializes write a SVI file.
        /// </summary>
        /// <returns></returns>
        protected override bool Initialize()
        {
            bool ret = true;

            try
            {
                // Only IOException is caught and turned into a false result; any other exception
                // from the constructor propagates to the caller.
                _writer = new BinaryWriter(WritingStream, Encoding.Unicode);
            }
            catch (IOException)
            {
                // no proccessing is provided.
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Write the header.
        /// </summary>
        protected override void OnBeforeWritingShapes()
        {
            base.OnBeforeWritingShapes();

            // Description and writing level are read from the settings at the start of each run,
            // so changes made to the settings between runs take effect on the next run.
            _description = ((Ixtador.Conversion.Files.Writers.Svi.SviWriterSetting)this.WriterSettingInstance).FileDescription;
            _writingLevel = ((Ixtador.Conversion.Files.Writers.Svi.SviWriterSetting)this.WriterSettingInstance).LevelOfFileWriting;

            // When no array method has set _isScaling, the run uses the Scale property.
            if (!_isScaling)
            {
                _scale = this.Scale;
            }


            // Runs after the base scale is chosen so both the caller's scale and the Scale
            // property receive the unit factor.
            this.ScaleAccordingToUnit();


            if (_writer != null)
            {
                // The header opens with a 4-byte uint ID and a 4-byte float version, eight bytes
                // in all; UpdateHeaderInformationVer8_1 relies on this when it seeks to offset 8.
                _writer.Write(SVI_ID);
                _writer.Write(_sviVersion);

                UpdateHeaderInformationVer8_1();
            }
        }

        /// <summary>
        /// Write the footer.
        /// </summary>
        protected override void OnAfterWrittenShapes()
        {
            // After the base step, a 4-byte int 1 is written as the end marker, then Close flushes
            // the writer and closes the underlying WritingStream as well.
            base.OnAfterWrittenShapes();

            if (_writer != null)
            {
                // pesudo end of file
                _writer.Write(END_OF_FILE_ID);

                _writer.Close();
            }
        }


        /// <summary>
        /// Sets the int array.
        /// </summary>
        /// <param name="intArray"></param>
        protected void SetIntArray(int[] intArray)
        {
            // Stores the reference as given; WriteIntArray returns this same array after a
            // successful export.
            _intArray = intArray;
        }

        /// <summary>
        /// Sets the float array.
        /// </summary>
        /// <param name="floatArray"></param>
        protected void SetFloatArray(float[] floatArray)
        {
            _floatArray = floatArray;
        }

        #endregion


        #region Private method declaration

        /// <summary>
        /// Writes header information.
        /// </summary>
        private void UpdateHeaderInformationVer8_1()
        {
            if (_writer != null)
            {
                // Write array information
                // BytesOfEachData
                _writer.Write(1);

                // ExportTime
                DateTime currentTime = DateTime.Now;
                _writer.Write(currentTime.Day);
                _writer.Write(currentTime.Month);
                _writer.Write(currentTime.Year);

                _writer.Write(currentTime.Hour);
                _writer.Write(currentTime.Minute);
                _writer.Write(currentTime.Second);

                IxtadorRectangle rect = new IxtadorRectangle();

                rect = this.DocumentOfShapes.DocumentBoundingBox;
                // The box is written twice, first raw and then multiplied by _scale, followed by
                // the scaled height and width. With no box the twelve corner values are left out
                // and height and width are written as 0; the writing level, description and
                // product name follow in both cases.
                if (rect != null)
                {
                    // BoundingBox
                    _writer.Write(rect.UpperRightPoint.X);
                    _writer.Write(rect.UpperRightPoint.Y);
                    _writer.Write(rect.UpperRightPoint.Z);
                    _writer.Write(rect.LowerLeftPoint.X);
                    _writer.Write(rect.LowerLeftPoint.Y);
                    _writer.Write(rect.LowerLeftPoint.Z);

                    _writer.Write(rect.UpperRightPoint.X * _scale);
                    _writer.Write(rect.UpperRightPoint.Y * _scale);
                    _writer.Write(rect.UpperRightPoint.Z * _scale);
                    _writer.Write(rect.LowerLeftPoint.X * _scale);
                    _writer.Write(rect.LowerLeftPoint.Y * _scale);
                    _writer.Write(rect.LowerLeftPoint.Z * _scale);
                }

                // DrawingHeight 
                _writer.Write(rect != null ? rect.Height * _scale : 0f);
                // DrawingWidth 
                _writer.Write(rect != null ? rect.Width * _scale : 0f);
                // WrittenLevel 
                _writer.Write((int)_writingLevel);

                // DecriptionLengthInBytes + Description
                _writer.Write(WriteStringToBuffer(_description));

                // ProcessorLengthInBytes + Processor
                _writer.Write(WriteStringToBuffer(System.Windows.Forms.Application.ProductName));

                // wirte header offset value
                int currentPosition1 = (int)_writer.BaseStream.Position;
                // Gives the number of header bytes after the first 12. For example, a position of
                // 140 gives 128, the value is stored at byte 8, and the second seek returns to 128
                // + 12 = 140 so shape data follows the header.
                int headersOffset1 = currentPosition1 - 12;
                long lseek1 = _writer.Seek(8, SeekOrigin.Begin);
                // Offset 8 is the first position after the ID and version, so this replaces the
                // int first written there.
                _writer.Write(headersOffset1);
                long lseek2 = _writer.Seek(headersOffset1 + 12, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Write the string to buffer.
        /// </summary>
        /// <param name="text">The written text.</param>
        private byte[] WriteStringToBuffer(string text)
        {
            // A null string is treated as empty, which still yields a 0 length and a 4-byte zero
            // block.
            if (text == null)
            {
                text = string.Empty;
            }

            byte[] buffer, tmpBuffer;
            int basamount;
            int tmpBaseNumber;

            UnicodeEncoding unicode = new UnicodeEncoding();
            buffer = unicode.GetBytes(text);
            // The byte length is written here before the padded bytes are returned; since the
            // caller's Write evaluates this call first, the length always precedes the text in the
            // stream.
            _writer.Write(buffer.Length);

            // Size is the UTF-16 byte count plus 2, rounded up to a multiple of 4. For "AB", 4
            // bytes plus 2 is 6, 6 % 4 is 2, so the block is 6 + 2 = 8 bytes.
            basamount = (buffer.Length + 2) % 4;
            if (basamount != 0)
            {
                tmpBaseNumber = (buffer.Length + 2) + (4 - basamount);
            }
            else
            {
                tmpBaseNumber = buffer.Length + 2;
            }


            tmpBuffer = new byte[tmpBaseNumber];



            // New byte arrays start zeroed, so the block ends with at least two zero bytes after
            // the text.
            buffer.CopyTo(tmpBuffer, 0);

            return tmpBuffer;
        }

        /// <summary>
        /// Scales the units.
        /// </summary>
        private void ScaleAccordingToUnit()
        {
            // Inch documents keep the scale as is; for any other unit the scale is multiplied by
            // CustomUnitsPerInch, so a scale of 2 with 10 custom units per inch becomes 20.
            Ixtador.Framework.Unit unit = this.DocumentOfShapes.Units;

            // revise the scale according to the custom unit per inch
            if (unit.UnitType != UnitType.Inch)
            {
                // not inch unit
                _scale *= this.DocumentOfShapes.Units.CustomUnitsPerInch;
            }
        }

        /// <summary>
        /// Writes a arc.
        /// </summary>
        /// <param name="arc"></param>
        private void WriteEllipticalArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc)
        {
            Ixtador.Framework.Shapes.IxtadorEllipticalArc tmpArc;

            tmpArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)arc.Clone();

            // Only the InternalBasic level breaks the arc into simpler shapes; every other level
            // scales the clone and emits one arc command.
            if (Conversion.Files.Writers.Svi.FileWritingLevel.InternalBasic == _writingLevel)
            {
                WriteShapeAsPolyline(tmpArc);
            }
            else
            {
                tmpArc.Scale(_scale);

                this.WriteArcCommand(tmpArc);
            }
        }

        /// <summary>
        /// Writes a arc.
        /// </summary>
        /// <param name="arc"></param>
        private void WriteArc(Ixtador.Framework.Shapes.IxtadorEllipticalArc arc)
        {
            Ixtador.Framework.Shapes.IxtadorEllipticalArc tmpCircularArc;

            tmpCircularArc = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)arc.Clone();

            // Same level test as WriteEllipticalArc, applied to circles and circular arcs.
            if (Conversion.Files.Writers.Svi.FileWritingLevel.InternalBasic == _writingLevel)
            {
                WriteShapeAsPolyline(tmpCircularArc);
            }
            else
            {
                tmpCircularArc.Scale(_scale);

                this.WriteArcCommand(tmpCircularArc);
            }
        }

        /// <summary>
        /// Writes shape as polyline.
        /// </summary>
        /// <param name="shape"></param>
        private void WriteShapeAsPolyline(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            Ixtador.Framework.Algorithms.ShapeExplodeResult result;

            // explode shape
            if (0 != MinSegmentSizeToExplode)
            {
                result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.None, true, MinSegmentSizeToExplode);

                // write to file
                foreach (Ixtador.Framework.Shapes.IxtadorShape tmpShape in result.ResultShapes)
                {
                    // Each piece goes back through WriteShape, whose per-type methods clone and
                    // scale the pieces they emit as commands.
                    WriteShape(tmpShape);
                }
            }
        }
        #endregion



    }



}
namespace App.Fonts
{
    /// <summary>
    /// Flip is 1 and every other nonzero value is even, so Flip can be ORed onto any member without
    /// overlap; Extent, 24, shares bit 8 with End.
    /// </summary>
    internal enum AnchorKind
    {
        None = 0,
        Start = 2,
        Center = 6,
        End = 8,
        Extent = 24,
        Flip = 1
    }

    /// <summary>
    /// Uses the same numbers as AnchorKind without Flip, so values convert between the two enums by
    /// cast.
    /// </summary>
    internal enum BlendKind
    {
        None = 0,
        Start = 2,
        Center = 6,
        End = 8,
        Extent = 24
    }

    /// <summary>
    /// Consecutive values from 0 to 4, so members can be compared with &lt; and &gt;.
    /// </summary>
    internal enum StepKind
    {
        Initial = 0,
        Next = 1,
        Middle = 2,
        Last = 3,
        Final = 4
    }

    /// <summary>
    /// Reader contract covering the StreamReader, target document, async context, error reporting,
    /// a terminate flag and hooks after preprocessing and postprocessing.
    /// </summary>
    internal interface IFileReader
    {
        void OnAfterPreprocessedData();

        void OnAfterPostProcessedData();

        void ReadFile();

        void SetErrorInformation(Ixtador.Conversion.Files.EventArguments.ErrorInformationEventArgs eventArg);

        void SetTerminateReading(bool terminate);

        void SetDocument(Ixtador.Framework.Shapes.ShapeDocument document);

        void SetReader(System.IO.StreamReader reader);

        void SetReaderAsyncContext(Ixtador.Conversion.Files.Readers.FileReaderAsyncContext context);
    }

    internal enum DirectionKind
    {
        Forward = 0,
        Reverse = 1
    }

    /// <summary>
    /// Every value is a single bit, so members can be combined with | and tested with &amp;.
    /// </summary>
    internal enum StyleFlags
    {
        Visible = 2,
        Locked = 4,
        Hidden = 16,
        Selected = 128,
        Dashed = 1024,
        Filled = 2048,
        Highlighted = 8192
    }

    /// <summary>
    /// Values 0 to 7 run in sequence, with Error last at 7.
    /// </summary>
    internal enum ProcessPhase
    {
        Idle = 0,
        Start = 1,
        Run = 2,
        Pause = 3,
        Resume = 4,
        Stop = 5,
        Finish = 6,
        Error = 7
    }

    internal enum ReadState
    {
        Unknown = 0,
        Reading = 1,
        Done = 2
    }

    /// <summary>
    /// None, Default, Plain and Basic all equal 0, and values from Exported on are single bits from
    /// 256 up to 65536.
    /// </summary>
    internal enum ObjectFlags
    {
        None = 0,
        Default = 0,
        Plain = 0,
        Basic = 0,
        Visible = 1,
        Marked = 2,
        Grouped = 3,
        Linked = 4,
        Pinned = 5,
        Frozen = 6,
        Ghosted = 7,
        Nested = 8,
        Exported = 256,
        Imported = 512,
        Tagged = 4096,
        Archived = 8192,
        Temporary = 65536
    }

    /// <summary>
    /// Forty-seven members covering 0 through 46; only 1 to 7 have color names, and the rest are
    /// named by number.
    /// </summary>
    internal enum ColorIndex
    {
        Index0 = 0,
        Red = 1,
        Yellow = 2,
        Green = 3,
        Cyan = 4,
        Blue = 5,
        Magenta = 6,
        White = 7,
        Index8 = 8,
        Index9 = 9,
        Index10 = 10,
        Index11 = 11,
        Index12 = 12,
        Index13 = 13,
        Index14 = 14,
        Index15 = 15,
        Index16 = 16,
        Index17 = 17,
        Index18 = 18,
        Index19 = 19,
        Index20 = 20,
        Index21 = 21,
        Index22 = 22,
        Index23 = 23,
        Index24 = 24,
        Index25 = 25,
        Index26 = 26,
        Index27 = 27,
        Index28 = 28,
        Index29 = 29,
        Index30 = 30,
        Index31 = 31,
        Index32 = 32,
        Index33 = 33,
        Index34 = 34,
        Index35 = 35,
        Index36 = 36,
        Index37 = 37,
        Index38 = 38,
        Index39 = 39,
        Index40 = 40,
        Index41 = 41,
        Index42 = 42,
        Index43 = 43,
        Index44 = 44,
        Index45 = 45,
        Index46 = 46
    }

    /// <summary>
    /// Horizontal choices take 0 to 2, and vertical choices take 3 to 6.
    /// </summary>
    internal enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Top = 3,
        Middle = 4,
        Bottom = 5,
        Baseline = 6
    }

    internal enum VisibilityState
    {
        Hidden = 0,
        Visible = 1
    }

    internal enum LockState
    {
        Unlocked = 0,
        Locked = 1
    }

    /// <summary>
    /// Values skip from 4 to 10 and from 11 to 21, so casting an integer outside the listed ones
    /// gives an unnamed value.
    /// </summary>
    internal enum ScaleMode
    {
        Auto = 0,
        Fixed = 1,
        Fit = 2,
        Stretch = 3,
        Tile = 4,
        Centered = 10,
        Inside = 11,
        Outside = 21,
        Custom = 22
    }

    internal enum SelectionState
    {
        Unselected = 0,
        Selected = 1
    }

    internal enum FillState
    {
        Unfilled = 0,
        Filled = 1
    }

    internal enum ClosureState
    {
        Open = 0,
        Closed = 1
    }

    /// <summary>
    /// Each alias below shares its number with a horizontal member, so Enum.ToString may print
    /// either name for the same value.
    /// </summary>
    internal enum Justify
    {
        Left = 0,
        Center = 1,
        Right = 2,

        // The SVG reader's names for the direction a length or percentage refers to: the
        // viewport's width, its height, or its normalized diagonal.
        Horizontal = Left,
        Vertical = Center,
        Diagonal = Right
    }

    internal enum OrientationKind
    {
        Horizontal = 0,
        Vertical = 1
    }

    internal enum SideKind
    {
        Left = 0,
        Right = 1
    }

    /// <summary>
    /// Builds a MemoryStream from a byte array.
    /// </summary>
    internal interface IStreamConverter
    {
        System.IO.MemoryStream ConvertToStream(byte[] data);
    }
}
