using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using App.Fonts;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Conversion.Files.Writers.GCode
{
    /// <summary>
    /// Writes shapes as a G-code NC program: a header of comments, the unit (G20/G21) and
    /// coordinate mode (G90/G91), then a rapid move (G00) to the start of each shape and linear
    /// (G01) or circular (G02 clockwise, G03 counterclockwise, centre as I/J from the start)
    /// interpolation along it. Shapes that are neither lines nor circular arcs are exploded first.
    /// Each command goes through WriteCommand, which raises the custom command events around it.
    /// </summary>
    [FileConversionComponent(ConversionType.Write, typeof(GCodeWriter), "NC")]
    public class GCodeWriter : FileWriter
    {
        private StreamWriter _streamWriter;
        private IxtadorPoint _currentPosition;
        private float _scaleValue;
        private bool _isRelative;
        private string _numberFormat;

        private EventHandler<CustomCommandsInsertingEventArgs> _onBeforeWriteMove;
        private EventHandler<CustomCommandsInsertingEventArgs> _onAfterWrittenMove;
        private EventHandler<CustomCommandsInsertingEventArgs> _onBeforeWriteLineOrArc;
        private EventHandler<CustomCommandsInsertingEventArgs> _onAfterWrittenLineOrArc;

        public GCodeWriter()
        {
            _currentPosition = new IxtadorPoint();
            _scaleValue = 1f;
            _numberFormat = "0.######";
            WriterSettingInstance = new GCodeWriterSetting();

            CustomCommandsInsertingEventArgs customCommandsInsertingEventArgs = new CustomCommandsInsertingEventArgs();
            customCommandsInsertingEventArgs.WriterType = FileWriterType.GCode;
            this.CustomCommandsInsertingInstance = customCommandsInsertingEventArgs;
        }

        #region Events

        /// <summary>
        /// Raised before each rapid move; commands added to the arguments are written before it.
        /// </summary>
        public event EventHandler<CustomCommandsInsertingEventArgs> OnBeforeWriteMove
        {
            add { _onBeforeWriteMove += value; }
            remove { _onBeforeWriteMove -= value; }
        }

        public event EventHandler<CustomCommandsInsertingEventArgs> OnAfterWrittenMove
        {
            add { _onAfterWrittenMove += value; }
            remove { _onAfterWrittenMove -= value; }
        }

        /// <summary>
        /// Raised before each linear or circular interpolation command.
        /// </summary>
        public event EventHandler<CustomCommandsInsertingEventArgs> OnBeforeWriteLineOrArc
        {
            add { _onBeforeWriteLineOrArc += value; }
            remove { _onBeforeWriteLineOrArc -= value; }
        }

        public event EventHandler<CustomCommandsInsertingEventArgs> OnAfterWrittenLineOrArc
        {
            add { _onAfterWrittenLineOrArc += value; }
            remove { _onAfterWrittenLineOrArc -= value; }
        }

        protected void InvokeOnBeforeWriteMove(CustomCommandsInsertingEventArgs args)
        {
            EventHandler<CustomCommandsInsertingEventArgs> handler = _onBeforeWriteMove;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected void InvokeOnAfterWrittenMove(CustomCommandsInsertingEventArgs args)
        {
            EventHandler<CustomCommandsInsertingEventArgs> handler = _onAfterWrittenMove;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected void InvokeOnBeforeWriteLineOrArc(CustomCommandsInsertingEventArgs args)
        {
            EventHandler<CustomCommandsInsertingEventArgs> handler = _onBeforeWriteLineOrArc;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected void InvokeOnAfterWrittenLineOrArc(CustomCommandsInsertingEventArgs args)
        {
            EventHandler<CustomCommandsInsertingEventArgs> handler = _onAfterWrittenLineOrArc;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion

        /// <summary>
        /// The factor from document coordinates to written coordinates.
        /// </summary>
        protected float ScaleValue
        {
            get { return _scaleValue; }
            set { _scaleValue = value; }
        }

        /// <summary>
        /// Multiplies the scale by the size of one document unit in the setting's writing unit,
        /// so that 1 inch of a document in inches is written as 25.4 when writing millimetres.
        /// </summary>
        protected void SetScaleAccordingToUnit(Unit unit)
        {
            GCodeWriterSetting setting = (GCodeWriterSetting)WriterSettingInstance;
            _isRelative = setting.CoordinateType == WritingCoordinateType.Relative;
            if (unit != null)
            {
                _scaleValue *= Unit.ConvertToUnits(unit, new Unit(setting.WritingUnitType), 1f);
            }
        }

        /// <summary>
        /// Writes one program line, with the custom commands the before and after events add.
        /// </summary>
        protected virtual void WriteCommand(string command, bool moveCommand)
        {
            CustomCommandsInsertingEventArgs args = new CustomCommandsInsertingEventArgs();
            if (moveCommand)
            {
                InvokeOnBeforeWriteMove(args);
            }
            else
            {
                InvokeOnBeforeWriteLineOrArc(args);
            }

            WriteLines(args.CustomCommands);
            _streamWriter.WriteLine(command);

            args = new CustomCommandsInsertingEventArgs();
            if (moveCommand)
            {
                InvokeOnAfterWrittenMove(args);
            }
            else
            {
                InvokeOnAfterWrittenLineOrArc(args);
            }

            WriteLines(args.CustomCommands);
        }

        /// <inheritdoc/>
        protected override bool Initialize()
        {
            bool returnValue = true;
            try
            {
                _streamWriter = new StreamWriter(this.WritingStream);
            }
            catch (IOException)
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <inheritdoc/>
        protected override void OnBeforeWritingShapes()
        {
            base.OnBeforeWritingShapes();
            GCodeWriterSetting setting = (GCodeWriterSetting)WriterSettingInstance;
            _numberFormat = "0." + new string('#', Math.Max(WritingAccuracy, 0));
            _currentPosition = new IxtadorPoint();
            _scaleValue = Scale;
            SetScaleAccordingToUnit(DocumentOfShapes.Units);

            WriteHeader(setting);
            WriteLines(CustomCommandsInsertingInstance.CustomCommands);
            _streamWriter.WriteLine(setting.WritingUnitType == UnitType.Inch ? "G20" : "G21");
            _streamWriter.WriteLine(_isRelative ? "G91" : "G90");
        }

        /// <inheritdoc/>
        protected override void OnAfterWrittenShapes()
        {
            base.OnAfterWrittenShapes();
            WriteLines(CustomCommandsInsertingInstance.CustomCommands);
            // Closing the writer also closes the stream under it.
            _streamWriter.Close();
        }

        #region Shapes

        /// <inheritdoc/>
        protected override void WriteShapeLine(IxtadorLine line)
        {
            MoveTo(line.StartPoint);
            LineTo(line.EndPoint);
        }

        /// <inheritdoc/>
        protected override void WriteShapePolyline(IxtadorPolyline polyline)
        {
            IList<IxtadorPoint> vertices = polyline.Vertices;
            if (vertices.Count == 0)
            {
                return;
            }

            MoveTo(vertices[0]);
            for (int i = 1; i < vertices.Count; i++)
            {
                LineTo(vertices[i]);
            }

            if (polyline.Closed && vertices.Count > 2)
            {
                LineTo(vertices[0]);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeDot(IxtadorDot dot)
        {
            // A dot is a move to the point followed by a feed of no length there.
            IxtadorPoint point = new IxtadorPoint(dot.X, dot.Y);
            MoveTo(point);
            LineTo(point);
        }

        /// <inheritdoc/>
        protected override void WriteShapeCircle(IxtadorEllipticalArc circle)
        {
            WriteCircularArc(circle);
        }

        /// <inheritdoc/>
        protected override void WriteShapeCircularArc(IxtadorEllipticalArc circularArc)
        {
            WriteCircularArc(circularArc);
        }

        /// <inheritdoc/>
        protected override void WriteShapeEllipse(IxtadorEllipticalArc ellipse)
        {
            ExplodeAndWriteShape(ellipse);
        }

        /// <inheritdoc/>
        protected override void WriteShapeEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            // A circular elliptical arc (ratio 1) is written as an arc; any other is exploded.
            if (ellipticalArc.RatioMinorMajor == 1)
            {
                WriteCircularArc(ellipticalArc);
            }
            else
            {
                ExplodeAndWriteShape(ellipticalArc);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeGroup(IxtadorGroup group)
        {
            foreach (IxtadorShape groupShape in group.ShapeList)
            {
                WriteShape(groupShape);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapePath(IxtadorPath path)
        {
            IList<Subpath> subpathList = path.SubpathList;
            for (int i = 0; i < subpathList.Count; i++)
            {
                // The first subpath starts at the path's start, each later one where the one
                // before it ends.
                IxtadorPoint start = i == 0 ? path.StartPointOfPath : subpathList[i - 1].SubpathEndPoint;
                IxtadorShape shape = subpathList[i].GetShape(start);
                if (shape != null)
                {
                    WriteShape(shape);
                }
            }
        }

        protected override void WriteShapeText(IxtadorText text) { ExplodeAndWriteShape(text); }

        protected override void WriteShapeBezierPath(IxtadorBezierPath bezierPath) { ExplodeAndWriteShape(bezierPath); }

        protected override void WriteShapeHatch(IxtadorHatch hatch) { ExplodeAndWriteShape(hatch); }

        protected override void WriteShapePolarArray(IxtadorPolarArray polarArray) { ExplodeAndWriteShape(polarArray); }

        protected override void WriteShapeRectangularArray(IxtadorRectangularArray rectangularArray) { ExplodeAndWriteShape(rectangularArray); }

        protected override void WriteShapeLogo(IxtadorLogo logo) { ExplodeAndWriteShape(logo); }

        protected override void WriteShapeImage(IxtadorImage image) { ExplodeAndWriteShape(image); }

        protected override void WriteShapeBarcode(IxtadorBarcode barcode) { ExplodeAndWriteShape(barcode); }

        protected override void WriteShapeSpiral(IxtadorSpiral spiral) { ExplodeAndWriteShape(spiral); }

        protected override void WriteShapeSimpleText(IxtadorSimpleText simpleText) { ExplodeAndWriteShape(simpleText); }

        protected override void WriteShapePathText(IxtadorPathText pathText) { ExplodeAndWriteShape(pathText); }

        protected override void WriteShapeThreeDFace(Ixtador3DFace threeDFace) { ExplodeAndWriteShape(threeDFace); }

        #endregion

        #region Commands

        private void MoveTo(IxtadorPoint point)
        {
            WriteCommand("G00" + Coordinates(point), true);
            _currentPosition = new IxtadorPoint(point.X, point.Y);
        }

        private void LineTo(IxtadorPoint point)
        {
            WriteCommand("G01" + Coordinates(point), false);
            _currentPosition = new IxtadorPoint(point.X, point.Y);
        }

        /// <summary>
        /// Writes a circular arc from its start point: G03 when the sweep is counterclockwise
        /// (positive), G02 when clockwise. A full circle ends where it starts.
        /// </summary>
        private void WriteCircularArc(IxtadorEllipticalArc arc)
        {
            IxtadorPoint center = arc.CenterPoint;
            float radius = arc.MajorLength;
            double startAngle = arc.AxisAngle + arc.StartAngle;
            double endAngle = startAngle + arc.SweepAngle;
            IxtadorPoint start = new IxtadorPoint((float)(center.X + radius * Math.Cos(startAngle)), (float)(center.Y + radius * Math.Sin(startAngle)));
            IxtadorPoint end = new IxtadorPoint((float)(center.X + radius * Math.Cos(endAngle)), (float)(center.Y + radius * Math.Sin(endAngle)));
            if (Math.Abs(arc.SweepAngle) >= 2 * Math.PI - 1e-6)
            {
                end = start;
            }

            MoveTo(start);
            string command = arc.SweepAngle < 0 ? "G02" : "G03";
            WriteCommand(command + Coordinates(end)
                + " I" + Format((center.X - start.X) * _scaleValue)
                + " J" + Format((center.Y - start.Y) * _scaleValue), false);
            _currentPosition = new IxtadorPoint(end.X, end.Y);
        }

        /// <summary>
        /// Writes the X and Y words of a target point: absolute, or relative to the current
        /// position under G91.
        /// </summary>
        private string Coordinates(IxtadorPoint point)
        {
            float x = point.X;
            float y = point.Y;
            if (_isRelative)
            {
                x -= _currentPosition.X;
                y -= _currentPosition.Y;
            }

            return " X" + Format(x * _scaleValue) + " Y" + Format(y * _scaleValue);
        }

        private string Format(float value)
        {
            return value.ToString(_numberFormat, CultureInfo.InvariantCulture);
        }

        private void ExplodeAndWriteShape(IxtadorShape shape)
        {
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, this.MinSegmentSizeToExplode);
            if (result == null)
            {
                return;
            }

            foreach (IxtadorShape resultingShape in result.ResultShapes)
            {
                WriteShape(resultingShape);
            }
        }

        private void WriteHeader(GCodeWriterSetting setting)
        {
            WriteComment(ResourceStrings.GCodeWriterHeaderLine);
            WriteComment(ResourceStrings.GCodeWriterHeaderFileDesc + setting.FileDescription);
            WriteComment(ResourceStrings.GCodeWriterHeaderCreatedBy + System.Windows.Forms.Application.ProductName);
            WriteComment(ResourceStrings.GCodeWriterHeaderCreatedOn + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            WriteComment(ResourceStrings.GCodeWriterHeaderUnit + setting.WritingUnitType.ToString());
            IxtadorRectangle box = DocumentOfShapes.DocumentBoundingBox;
            if (box != null)
            {
                WriteComment(ResourceStrings.GCodeWriterHeaderOrgMin + Format(box.LowerLeftPoint.X) + ", " + Format(box.LowerLeftPoint.Y));
                WriteComment(ResourceStrings.GCodeWriterHeaderOrgMax + Format(box.UpperRightPoint.X) + ", " + Format(box.UpperRightPoint.Y));
                WriteComment(ResourceStrings.GCodeWriterHeaderBoundaryMin + Format(box.LowerLeftPoint.X * _scaleValue) + ", " + Format(box.LowerLeftPoint.Y * _scaleValue));
                WriteComment(ResourceStrings.GCodeWriterHeaderBoundaryMax + Format(box.UpperRightPoint.X * _scaleValue) + ", " + Format(box.UpperRightPoint.Y * _scaleValue));
                WriteComment(ResourceStrings.GCodeWriterHeaderWidth + Format(box.Width * _scaleValue));
                WriteComment(ResourceStrings.GCodeWriterHeaderHeight + Format(box.Height * _scaleValue));
            }

            WriteComment(ResourceStrings.GCodeWriterHeaderLine);
        }

        private void WriteComment(string text)
        {
            _streamWriter.WriteLine("(" + text + ")");
        }

        private void WriteLines(IList<string> lines)
        {
            foreach (string line in lines)
            {
                _streamWriter.WriteLine(line);
            }

            lines.Clear();
        }

        #endregion
    }
}
