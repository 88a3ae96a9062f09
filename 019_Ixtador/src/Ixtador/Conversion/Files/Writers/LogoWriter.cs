#region using

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using App.Fonts;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Writers.Logo;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

#endregion using

namespace Ixtador.Conversion.Files.Writers
{
    /// <summary>
    /// This class is computer code output writer, it can write a defined code format text file of logo commands. 
    /// </summary>
    public abstract class LogoWriter : FileWriter
    {
        // This ixtador point is the virtual relative logo pen position for all the write/move command in logo file.
        private IxtadorPoint _logoPenPosition;

        private StreamWriter _writer;

        private bool _suppressFirstMove;

        private bool _enableWritingLimit;

        private string _numberFormat;

        private float _cbnChangeX;

        private float _cbnChangeY;

        private float _largestWritingStepXDirection;

        private float _largestWritingStepYDirection;

        private float _usedScaleFactor;

        private bool _isFloatArray;

        private bool _floatArrayGenerationMode;

        private float[] _floatArray;

        private int[] _intArray;

        private EventHandler<FoundNewHatchedTextEventArgs> _hatchedTextFound;

        /// <summary>
        /// Writes a draw command.
        /// </summary>
        /// <param name="xDraw">The x distance to draw.</param>
        /// <param name="yDraw">The y distance to draw.</param>
        protected abstract void WriteDrawCommand(float xDraw, float yDraw);

        /// <summary>
        /// Writes a move command.
        /// </summary>
        /// <param name="xMove">The x distance to move.</param>
        /// <param name="yMove">The y distance to move.</param>
        protected abstract void WriteMoveCommand(float xMove, float yMove);

        /// <summary>
        /// Writes an arc command.
        /// </summary>
        /// <param name="xMoveStartToEnd">The x distance from the start point to the end point.</param>
        /// <param name="yMoveStartToEnd">The y distance from the start point to the end point.</param>
        /// <param name="xMoveStartToCenter">The x distance from the start point to the center point.</param>
        /// <param name="yMoveStartToCenter">The y distance from the start point to the center point.</param>
        protected abstract void WriteArcCommand(float xMoveStartToEnd, float yMoveStartToEnd, float xMoveStartToCenter, float yMoveStartToCenter);

        /// <summary>
        /// Writes a point command.
        /// </summary>
        /// <param name="xMove">The x distance to the point.</param>
        /// <param name="yMove">The y distance to the point.</param>
        protected abstract void WritePointCommand(float xMove, float yMove);

        /// <summary>
        /// The constructor of <see cref="LogoWriter"/>.
        /// </summary>
        protected LogoWriter()
        {
            _logoPenPosition = new IxtadorPoint();
            this.WriterSettingInstance = new LogoWriterSetting(); 
        }

        /// <summary>
        /// Gets the current logo pen position. This is a virtual position based on absolute value of all the distance value of the write/move command in logo file.
        /// </summary>
        public IxtadorPoint CurrentPosition
        {
            get
            {
                return _logoPenPosition;
            }
        }

        /// <summary>
        /// Gets the number format string used by the logo writer. 
        /// </summary>
        protected string NumberFormat
        {
            get
            {
                return _numberFormat;
            }
        }

        /// <summary>
        /// Gets the <see cref="StreamWriter"/> object is used to write file.
        /// </summary>
        protected StreamWriter Writer
        {
            get
            {
                return _writer;
            }
        }

        /// <summary>
        /// Ges the value whether it is writing a float array.
        /// </summary>
        protected bool IsFloatArray
        {
            get
            {
                return _isFloatArray;
            }
        }

        /// <summary>
        /// Gets <see cref="EventHandler{FoundNewHatchedTextEventArgs}"/> which can provide the information about hatched text in file.
        /// </summary>
        public event EventHandler<FoundNewHatchedTextEventArgs> HatchedTextFound
        {
            add
            {
                EventHandler<FoundNewHatchedTextEventArgs> handler2;
                // Handlers are added and removed with a compare-and-swap retry loop, so changes
                // made at the same time from different threads are not lost.
                EventHandler<FoundNewHatchedTextEventArgs> hatchedTextFound = _hatchedTextFound;
                do
                {
                    handler2 = hatchedTextFound;
                    EventHandler<FoundNewHatchedTextEventArgs> handler3 = (EventHandler<FoundNewHatchedTextEventArgs>)Delegate.Combine(handler2, value);
                    hatchedTextFound = System.Threading.Interlocked.CompareExchange(ref _hatchedTextFound, handler3, handler2);
                }
                while (hatchedTextFound != handler2);
            }
            remove
            {
                EventHandler<FoundNewHatchedTextEventArgs> handler2;
                EventHandler<FoundNewHatchedTextEventArgs> hatchedTextFound = _hatchedTextFound;
                do
                {
                    handler2 = hatchedTextFound;
                    EventHandler<FoundNewHatchedTextEventArgs> handler3 = (EventHandler<FoundNewHatchedTextEventArgs>)Delegate.Remove(handler2, value);
                    hatchedTextFound = System.Threading.Interlocked.CompareExchange(ref _hatchedTextFound, handler3, handler2);
                }
                while (hatchedTextFound != handler2);
            }
        }

        /// <summary>
        /// Export the specified shape document to float array.
        /// </summary>
        /// <param name="shapeDocument">In which shape document is to export.</param>
        /// <returns>The float array generated.</returns>
        public float[] WriteFloatArray(ShapeDocument shapeDocument, float scale)
        {
            bool isSuccessful = false;
          
            _usedScaleFactor = scale;

            _isFloatArray = true;

            _floatArrayGenerationMode = true;

            isSuccessful = this.ExportArray(shapeDocument);

            if (isSuccessful)
            {
                return _floatArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Export the specified shape document to int array.
        /// </summary>
        /// <param name="shapeDocument">In which shape document is to export.</param>
        public int[] WriteIntArray(ShapeDocument shapeDocument, float scale)
        {
            bool isSuccessful = false;
          
            _usedScaleFactor = scale;

            _isFloatArray = false;

            _floatArrayGenerationMode = true;

            isSuccessful = this.ExportArray(shapeDocument);

            if (isSuccessful)
            {
                return _intArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Export the specified shape list to float array.
        /// </summary>
        /// <param name="shapeList">Which shape list is to export.</param>
        /// <param name="unit">In which unit of the shapeDocument.</param>
        public float[] WriteFloatArray(IEnumerable<IxtadorShape> shapeList, Unit unit, float scale)
        {
            ShapeDocument shapeDocument = new ShapeDocument();
            bool isSuccessful = false;

            _usedScaleFactor = scale;

            _isFloatArray = true;

            _floatArrayGenerationMode = true;

            shapeDocument.Units = unit;
            shapeDocument.LayerList[0].AddShapes(shapeList);

            isSuccessful = this.ExportArray(shapeDocument);

            if (isSuccessful)
            {
                return _floatArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Export the specified shape document to int array.
        /// </summary>
        /// <param name="shapeList">In which shape document is to export.</param>
        /// <param name="scale">The scale of logo code file.</param>
        /// <returns>The int array generated.</returns>
        public int[] WriteIntArray(IEnumerable<IxtadorShape> shapeList, Unit unit, float scale)
        {
            ShapeDocument shapeDocument = new ShapeDocument();
            bool isSuccessful = false;
            
            _floatArrayGenerationMode = true;
            _isFloatArray = false;

            _usedScaleFactor = scale;
            _isFloatArray = false;
            shapeDocument.Units = unit;
            shapeDocument.LayerList[0].AddShapes(shapeList);

            isSuccessful = this.ExportArray(shapeDocument);

            if (isSuccessful)
            {
                return _intArray;
            }
            else
            {
                return null;
            }
        }

        #region Write data to file

        /// <summary>
        /// Initializes the <see cref="FileWriter"/> to write the file.
        /// </summary>
        protected override bool Initialize()
        {
            bool initializeSuccess = true;
            
            try
            {
                _writer = new StreamWriter(this.WritingStream);
            }
            catch (System.IO.IOException)
            {
                initializeSuccess = false;
            }

            return initializeSuccess;
        }


        /// <summary>
        /// Prepare informations before write a shape document. 
        /// </summary>
        protected override void OnBeforeWritingShapes()
        {
            base.OnBeforeWritingShapes();

            // In array mode the scale passed by the caller is kept. Otherwise the writer's own
            // scale is used.
            if (_floatArrayGenerationMode == false)
            {
                _usedScaleFactor = this.Scale;
            }

            _floatArrayGenerationMode = false;

            // Get the write/move command number format for logo file.
            _numberFormat = FormatSpecifiers.FixedPoint + this.WritingAccuracy.ToString(CultureInfo.InvariantCulture);

            _suppressFirstMove = ((LogoWriterSetting)this.WriterSettingInstance).SuppressFirstMove;

            _largestWritingStepXDirection = ((LogoWriterSetting)this.WriterSettingInstance).LargestWritingStepXDirection;

            _largestWritingStepYDirection = ((LogoWriterSetting)this.WriterSettingInstance).LargestWritingStepYDirection;

            _enableWritingLimit = ((LogoWriterSetting)this.WriterSettingInstance).EnableWritingLimit;

            // Write header informations.
            if (_writer != null)
            {
                this.WriteHeaderInfo();
            }
        }

        /// <summary>
        /// Prepare informations before write a layer which is visible.
        /// </summary>
        protected override void OnBeforeWritingLayer()
        {
            base.OnBeforeWritingLayer();
        }

        /// <summary>
        /// Prepare informations after write a layer which is visible.
        /// </summary>
        protected override void OnAfterWrittenLayer()
        {
            base.OnAfterWrittenLayer();
        }

        /// <summary>
        /// Complete informations after write a shape document. 
        /// </summary>
        protected override void OnAfterWrittenShapes()
        {
            base.OnAfterWrittenShapes();

            if (_writer != null)
            {
                _writer.Close();
            }
        }

        #endregion Write data to file

        #region Write shape

        /// <summary>
        /// This is an overrided method, which can write the IxtadorBezierPath in Logo format. 
        /// </summary>
        /// <param name="bezierPath">The bezierPath to write.</param>
        protected override void WriteShapeBezierPath(IxtadorBezierPath bezierPath)
        {
            float maxSegmentSize = 0.001f;

            List<IxtadorPoint> controlPointList = new List<IxtadorPoint>();
            foreach (IxtadorPoint controlPoint in bezierPath.ControlPoints)
            {
                controlPointList.Add(controlPoint);
            }

            List<IxtadorPoint> vertices = new List<IxtadorPoint>();

            // Segments share their end points, so the control points are read as 1 + 3n. Each
            // group of four starting at every third index is one cubic segment, and any leftover
            // points are ignored.
            for (int i = 0; i < controlPointList.Count - 3; i += 3)
            {
                IxtadorPoint ixtadorPoint1 = controlPointList[i];
                IxtadorPoint ixtadorPoint2 = controlPointList[i + 1];
                IxtadorPoint ixtadorPoint3 = controlPointList[i + 2];
                IxtadorPoint ixtadorPoint4 = controlPointList[i + 3];
                Bezier(ixtadorPoint1, ixtadorPoint2, ixtadorPoint3, ixtadorPoint4, vertices);
            }

            PolylineSimplifier.SimplifyPolyline(vertices, maxSegmentSize);

            if (vertices.Count > 0)
            {
                // Bezier vertices are absolute. Only the first one is measured from the pen, and
                // the rest are measured from the vertex before them.
                float xMove = vertices[0].X - _logoPenPosition.X;
                float yMove = vertices[0].Y - _logoPenPosition.Y;
                this.WriteMoveOrdy(xMove, yMove);
                for (int i = 1; i < vertices.Count; i++)
                {
                    float xDraw = vertices[i].X - vertices[i - 1].X;
                    float yDraw = vertices[i].Y - vertices[i - 1].Y;
                    this.WriteDrawOrdy(xDraw, yDraw);
                }

                // Update current logo pen position.
                _logoPenPosition.Copy(vertices[vertices.Count - 1]);
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorDot in Logo format.
        /// </summary>
        /// <param name="dot">The dot to write.</param>
        protected override void WriteShapeDot(IxtadorDot dot)
        {
            float xMove = dot.X - _logoPenPosition.X;
            float yMove = dot.Y - _logoPenPosition.Y;

            xMove = xMove * _usedScaleFactor;
            yMove = yMove * _usedScaleFactor;

            float handledThisRoundXValue = xMove;
            float handledThisRoundYValue = yMove;

            float nextRoundXValue = xMove;
            float nextRoundYValue = yMove;

            // Write the command for every round.
            while (nextRoundXValue != 0 || nextRoundYValue != 0)
            {
                this.CutWritingStep(ref nextRoundXValue, ref nextRoundYValue, ref handledThisRoundXValue, ref handledThisRoundYValue);

                if (nextRoundXValue == 0)
                {
                    if (nextRoundYValue == 0)
                    {
                        float x1 = handledThisRoundXValue - _cbnChangeX;
                        float y1 = handledThisRoundYValue - _cbnChangeY;

                        float tmpX = (float)Math.Round(x1, this.WritingAccuracy);
                        float tmpY = (float)Math.Round(y1, this.WritingAccuracy);

                        if (((tmpX * tmpX) >= this.SquaredSmallestStep) || ((tmpY * tmpY) >= this.SquaredSmallestStep))
                        {
                            this.WritePointCommand(tmpX, tmpY);
                        }

                        _cbnChangeX = tmpX - x1;
                        _cbnChangeY = tmpY - y1;

                        // The pen is advanced here because the point command is written directly
                        // instead of through a move helper.
                        this.UpdateLogoPenPosition(handledThisRoundXValue / _usedScaleFactor, handledThisRoundYValue / _usedScaleFactor);

                        continue;
                    }
                }

                // The value passed here is already scaled, so it is divided back into drawing
                // units because the move helper applies the scale again.
                this.WriteMoveOrdy(handledThisRoundXValue / _usedScaleFactor, handledThisRoundYValue / _usedScaleFactor);

                handledThisRoundXValue = nextRoundXValue;
                handledThisRoundYValue = nextRoundYValue;
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorText in Logo format.
        /// </summary>
        /// <param name="text">The text to write.</param>
        protected override void WriteShapeText(IxtadorText text)
        {
            if (text.CbnLowerLeft != null)
            {
                using (Matrix textTransformMatrix = new Matrix())
                {
                    textTransformMatrix.Scale(text.ScaleX / TextNativeMethods.IntegerScale, text.ScaleY / TextNativeMethods.IntegerScale, MatrixOrder.Append);
                    textTransformMatrix.Shear((float)Math.Tan(text.ItalicAngle), 0, MatrixOrder.Append);
                    textTransformMatrix.Rotate(text.TextAngle * 180 / (float)Math.PI, MatrixOrder.Append);
                    textTransformMatrix.Translate(text.Location.X, text.Location.Y, MatrixOrder.Append);

                    float transformedCbnLowerLeftOfTextX = 0;
                    float transformedCbnLowerLeftOfTextY = 0;

                    TransformPoint(ref transformedCbnLowerLeftOfTextX, ref transformedCbnLowerLeftOfTextY, textTransformMatrix);

                    float xMove = transformedCbnLowerLeftOfTextX - _logoPenPosition.X;
                    float yMove = transformedCbnLowerLeftOfTextY - _logoPenPosition.Y;

                    this.WriteMoveOrdy(xMove, yMove);

                    FoundNewHatchedTextEventArgs newHatchText = new FoundNewHatchedTextEventArgs();

                    if (_hatchedTextFound != null)
                    {
                        _hatchedTextFound(this, newHatchText);
                    }

                    this.WriteLoadedDataOfShape(text.GetLoadedData(), textTransformMatrix);
                }
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorEllipticalArc in Logo format.
        /// </summary>
        /// <param name="ellipticalArc">The EllipticalArc to write.</param>
        protected override void WriteShapeEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            this.ExplodeArcAndWriteArc(ellipticalArc);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorEllipse in Logo format.
        /// </summary>
        /// <param name="ellipse">The Ellipse to write.</param>
        protected override void WriteShapeEllipse(IxtadorEllipticalArc ellipse)
        {
            this.ExplodeArcAndWriteArc(ellipse);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorCircularArc in Logo format.
        /// </summary>
        /// <param name="circularArc">The CircularArc to write.</param>
        protected override void WriteShapeCircularArc(IxtadorEllipticalArc circularArc)
        {
            this.WriteArcUseCircle(circularArc);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorCircle in Logo format.
        /// </summary>
        /// <param name="circle">The Circle to write.</param>
        protected override void WriteShapeCircle(IxtadorEllipticalArc circle)
        {
            this.WriteArcUseCircle(circle);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorGroup in Logo format.
        /// </summary>
        /// <param name="group">The group to write.</param>
        protected override void WriteShapeGroup(IxtadorGroup group)
        {
            foreach (IxtadorShape currentIxtadorShape in group.ShapeList)
            {
                this.WriteShape(currentIxtadorShape);
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the hatch in Logo format.
        /// </summary>
        /// <param name="hatch">The hatch to write.</param>
        protected override void WriteShapeHatch(IxtadorHatch hatch)
        {
            float[] hatchCommands = hatch.GetLoadedData();

            // Move to hatch cbn origin. 
            // This is needed because logo write pen work from a virtual relative (0, 0) point all the time.
            float xMove = 0 - _logoPenPosition.X;
            float yMove = 0 - _logoPenPosition.Y;

            this.WriteMoveOrdy(xMove, yMove);

            // This is needed because logo write pen work from a virtual relative (0, 0) point all the time.
            _logoPenPosition.Copy(0, 0);

            // Write hatch commands.
            this.WriteLoadedDataOfShape(hatchCommands);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorLine in Logo format.
        /// </summary>
        /// <param name="line">The line to write.</param>
        protected override void WriteShapeLine(IxtadorLine line)
        {
            float xMove = line.StartPoint.X - _logoPenPosition.X;
            float yMove = line.StartPoint.Y - _logoPenPosition.Y;

            this.WriteMoveOrdy(xMove, yMove);

            // The draw is measured from the pen after the move. This equals the start point unless
            // the move was suppressed or changed by float rounding.
            float xDraw = line.EndPoint.X - _logoPenPosition.X;
            float yDraw = line.EndPoint.Y - _logoPenPosition.Y;
            this.WriteDrawOrdy(xDraw, yDraw);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorPath in Logo format.
        /// </summary>
        /// <param name="path">The path to write.</param>
        protected override void WriteShapePath(IxtadorPath path)
        {
            IList<Subpath> subpathList = path.SubpathList;

            for (int i = 0; i < subpathList.Count; i++)
            {
                IxtadorShape subShape = null;

                if (i == 0)
                {
                    subShape = subpathList[i].GetShape(path.StartPointOfPath);
                }
                else
                {
                    subShape = subpathList[i].GetShape(subpathList[i - 1].SubpathEndPoint);
                }

                if (subShape != null)
                {
                    switch (subShape.ShapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            this.WriteShapePolyline((IxtadorPolyline)subShape);
                            break;

                        case IxtadorShapeType.BezierPath:
                            {
                                this.WriteShapeBezierPath((IxtadorBezierPath)subShape);
                                break;
                            }

                        case IxtadorShapeType.EllipticalArc:
                            {
                                IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)subShape;
                                if (ellipticalArc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc))
                                {
                                    this.WriteShapeCircularArc(ellipticalArc);
                                }
                                else
                                {
                                    this.WriteShapeEllipticalArc(ellipticalArc);
                                }

                                break;
                            }
                    }
                }
            }

            // A closed path draws a straight line from the end of the last subpath back to the
            // start of the path.
            if (path.Closed)
            {
                IxtadorLine tempLine = new IxtadorLine();
                tempLine.StartPoint = path.SubpathList[path.SubpathList.Count - 1].SubpathEndPoint;
                tempLine.EndPoint = path.StartPointOfPath;
                this.WriteShapeLine(tempLine);
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorPolarArray in Logo format.
        /// </summary>
        /// <param name="polarArray">The polarArray to write.</param>
        protected override void WriteShapePolarArray(IxtadorPolarArray polarArray)
        {
            if (polarArray.RotateEachItem)
            {
                IList<IxtadorShape> duplicatedShapes = ShapeUtil.CreateDeepClone(polarArray.BasicShapeList);
                float numberOfItems = polarArray.NumberOfItems;
                float angleBetweenItems = polarArray.AngleBetweenItems;
                IxtadorPoint center = polarArray.Center;
                // The clones are drawn and then rotated in place, so each item builds on the one
                // before it. The shapes in the source array are never changed.
                for (int position = 0; position < numberOfItems; position++)
                {
                    this.WriteShapeList(duplicatedShapes);
                    ShapeUtil.Rotate(duplicatedShapes, angleBetweenItems, center);
                }
            }
            else
            {
                IList<IxtadorShape> duplicatedShapes = ShapeUtil.CreateDeepClone(polarArray.BasicShapeList);
                IxtadorPoint originMovingShapeListBasePointPosition = polarArray.ShapeListBasePoint.Clone2D();
                IxtadorPoint movingShapeListBasePointPosition = polarArray.ShapeListBasePoint.Clone2D();
                float numberOfItems = polarArray.NumberOfItems;
                float angleBetweenItems = polarArray.AngleBetweenItems;
                IxtadorPoint center = polarArray.Center;
                for (int position = 0; position < numberOfItems; position++)
                {
                    this.WriteShapeList(duplicatedShapes);
                    originMovingShapeListBasePointPosition.Rotate(angleBetweenItems, center);
                    // Without item rotation, the clones are only moved. The base point is rotated
                    // around the center, and the shapes are shifted by the change in the base
                    // point.
                    ShapeUtil.Move(duplicatedShapes, originMovingShapeListBasePointPosition.X - movingShapeListBasePointPosition.X, originMovingShapeListBasePointPosition.Y - movingShapeListBasePointPosition.Y);
                    movingShapeListBasePointPosition.Copy(originMovingShapeListBasePointPosition);
                }
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorPolyline in Logo format.
        /// </summary>
        /// <param name="polyline">The polyline to write.</param>
        protected override void WriteShapePolyline(IxtadorPolyline polyline)
        {
            List<IxtadorPoint> vertices = polyline.Vertices;

            // A closed polyline draws one more segment, back to vertex 0, through the modulo
            // index. An empty list gives a draw count of -1 or 0, so nothing is written.
            int maxRound = polyline.Closed ? vertices.Count : vertices.Count - 1;

            if (vertices.Count > 0)
            {
                // Write move command to the first point.

                float xMove = vertices[0].X - _logoPenPosition.X;
                float yMove = vertices[0].Y - _logoPenPosition.Y;

                this.WriteMoveOrdy(xMove, yMove);
            }

            // Write draw for polyline.
            for (int index = 1; index <= maxRound; index++)
            {
                float xDraw = vertices[index % vertices.Count].X - vertices[index - 1].X;
                float yDraw = vertices[index % vertices.Count].Y - vertices[index - 1].Y;

                this.WriteDrawOrdy(xDraw, yDraw);
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorRectangularArray in Logo format.
        /// </summary>
        /// <param name="rectangularArray">The rectangularArray to write.</param>
        protected override void WriteShapeRectangularArray(IxtadorRectangularArray rectangularArray)
        {
            this.WriteShapeList(rectangularArray.ExplodedArrayShapes);
        }

        /// <summary>
        /// This is an overrided method, which write the IxtadorImage in Logo format.
        /// </summary>
        /// <param name="image">The image to write.</param>
        protected override void WriteShapeImage(IxtadorImage image)
        {
            // This is a feature that currently can not be supported by logo files.
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorLogo in Logo format.
        /// </summary>
        /// <param name="logo">The logo to write.</param>
        protected override void WriteShapeLogo(IxtadorLogo logo)
        {
            using (Matrix logoTransformMatrix = new Matrix())
            {
                // Calculate the transform matrix for transforming data of the logo.
                logoTransformMatrix.Translate(-logo.CbnLowerLeftCorner.X, -logo.CbnLowerLeftCorner.Y, MatrixOrder.Append);

                // Calculate the new logo size.
                if (logo.Width == 0)
                {
                    logoTransformMatrix.Scale(1, logo.Height / (logo.CbnUpperRightCorner.Y - logo.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                }
                else if (logo.Height == 0)
                {
                    logoTransformMatrix.Scale(logo.Width / (logo.CbnUpperRightCorner.X - logo.CbnLowerLeftCorner.X), 1, MatrixOrder.Append);
                }
                else
                {
                    logoTransformMatrix.Scale(logo.Width / (logo.CbnUpperRightCorner.X - logo.CbnLowerLeftCorner.X), logo.Height / (logo.CbnUpperRightCorner.Y - logo.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                }

                if (logo.FlippedHorizontally)
                {
                    // Mirroring in x moves the logo into negative x, so translating it by the
                    // width brings it back over the same area.
                    logoTransformMatrix.Scale(-1, 1, MatrixOrder.Append);
                    logoTransformMatrix.Translate(logo.Width, 0, MatrixOrder.Append);
                }

                logoTransformMatrix.Shear((float)Math.Tan(logo.ItalicAngle), 0, MatrixOrder.Append);
                logoTransformMatrix.Rotate(logo.LogoAngle * 180 / (float)Math.PI, MatrixOrder.Append);
                logoTransformMatrix.Translate(logo.Location.X, logo.Location.Y, MatrixOrder.Append);

                float transformedCbnLowerLeftOfLogoX = 0;
                float transformedCbnLowerLeftOfLogoY = 0;

                TransformPoint(ref transformedCbnLowerLeftOfLogoX, ref transformedCbnLowerLeftOfLogoY, logoTransformMatrix);

                float xMove = transformedCbnLowerLeftOfLogoX - _logoPenPosition.X;
                float yMove = transformedCbnLowerLeftOfLogoY - _logoPenPosition.Y;

                // Move logo logo pen position to new position.
                this.WriteMoveOrdy(xMove, yMove);
                // The logo data is written relative to its own transformed origin, so the pen is
                // reset here after the move.
                _logoPenPosition.Copy(0, 0);

                // Write all logo data to logo file.
                this.WriteLoadedDataOfShape(logo.CbnData, logoTransformMatrix, _logoPenPosition);
            }
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorBarCode in Logo format.
        /// </summary>
        /// <param name="barcode">The barcode to write.</param>
        protected override void WriteShapeBarcode(IxtadorBarcode barcode)
        {
            IxtadorBarcode writeBarcode = (IxtadorBarcode)barcode.Clone();

            this.WriteSubShapes(writeBarcode);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorPathText in Logo format.
        /// </summary>
        /// <param name="pathText">The pathText to write.</param>
        protected override void WriteShapePathText(IxtadorPathText pathText)
        {
            IxtadorPathText writeIxtadorPathText = (IxtadorPathText)pathText.Clone();

            this.WriteSubShapes(writeIxtadorPathText);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorSimpleText in Logo format.
        /// </summary>
        /// <param name="simpleText">The simpleText to write.</param>
        protected override void WriteShapeSimpleText(IxtadorSimpleText simpleText)
        {
            IxtadorSimpleText writeIxtadorText = (IxtadorSimpleText)simpleText.Clone();

            this.WriteSubShapes(writeIxtadorText);
        }

        /// <summary>
        /// This is an overrided method, which can write the IxtadorSpiral in Logo format.
        /// </summary>
        /// <param name="spiral">The spiral to write.</param>
        protected override void WriteShapeSpiral(IxtadorSpiral spiral)
        {
            IxtadorSpiral writeIxtadorIxtadorSpiral = (IxtadorSpiral)spiral.Clone();

            this.WriteSubShapes(writeIxtadorIxtadorSpiral);
        }

        /// <summary>
        /// This is an overrided method, which can write the Ixtador3DFace in Logo format.
        /// </summary>
        /// <param name="threeDFace">The threeDFace to write.</param>
        protected override void WriteShapeThreeDFace(Ixtador3DFace threeDFace)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.SecondCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.ThirdCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());

            this.WriteShapePolyline(polyline);
        }

        #endregion Write shape

        #region Logo util methods

        /// <summary>
        /// Set the result Int array.
        /// </summary>
        /// <param name="intArray"></param>
        protected void SetIntArray(int[] intArray)
        {
            _intArray = intArray;
        }

        /// <summary>
        /// Set the result float array.
        /// </summary>
        /// <param name="floatArray"></param>
        protected void SetFloatArray(float[] floatArray)
        {
            _floatArray = floatArray;
        }

        #region Write logo code

        #region Write draw and move command

        // This method is used to write 'draw' command to logo file. 
        private void WriteDrawOrdy(float xWriteFloat, float yWriteFloat)
        {
            // Scale the data.
            xWriteFloat = xWriteFloat * _usedScaleFactor;
            yWriteFloat = yWriteFloat * _usedScaleFactor;

            float handledThisRoundXValue = xWriteFloat;
            float handledThisRoundYValue = yWriteFloat;

            float nextRoundXValue = xWriteFloat;
            float nextRoundYValue = yWriteFloat;

            // Cut and write the command for every round.
            if (_enableWritingLimit)
            {
                // Each loop round writes one piece no larger than the per-axis limits, until
                // nothing is left. The pen position is updated in unscaled units after every
                // piece.
                while (nextRoundXValue != 0.0 || nextRoundYValue != 0.0)
                {
                    this.CutWritingStep(ref nextRoundXValue, ref nextRoundYValue, ref handledThisRoundXValue, ref handledThisRoundYValue);

                    this.WriteDrawWithoutCheck(handledThisRoundXValue, handledThisRoundYValue);

                    this.UpdateLogoPenPosition(handledThisRoundXValue / _usedScaleFactor, handledThisRoundYValue / _usedScaleFactor);

                    handledThisRoundXValue = nextRoundXValue;
                    handledThisRoundYValue = nextRoundYValue;
                }
            }
            else
            {
                // Write command.
                this.WriteDrawWithoutCheck(nextRoundXValue, nextRoundYValue);

                this.UpdateLogoPenPosition(nextRoundXValue / _usedScaleFactor, nextRoundYValue / _usedScaleFactor);
            }
        }

        // This method is used to write 'move' command to logo file.  
        private void WriteMoveOrdy(float xWriteFloat, float yWriteFloat)
        {
            // While the first-move setting is on, the first move only shifts the virtual pen, and
            // no command is written for it. The flag is then cleared, so later moves are written
            // normally.
            if (_suppressFirstMove == false)
            {
                // Scale the data.
                xWriteFloat = xWriteFloat * _usedScaleFactor;
                yWriteFloat = yWriteFloat * _usedScaleFactor;

                float handledThisRoundXValue = xWriteFloat;
                float handledThisRoundYValue = yWriteFloat;

                float nextRoundXValue = xWriteFloat;
                float nextRoundYValue = yWriteFloat;

                // Cut and write the command for every round.
                if (_enableWritingLimit)
                {
                    // Large moves are split into pieces within the per-axis limits, the same way
                    // as draws.
                    while (nextRoundXValue != 0.0 || nextRoundYValue != 0.0)
                    {
                        this.CutWritingStep(ref nextRoundXValue, ref nextRoundYValue, ref handledThisRoundXValue, ref handledThisRoundYValue);

                        this.WriteMoveWithoutCheck(handledThisRoundXValue, handledThisRoundYValue);

                        this.UpdateLogoPenPosition(handledThisRoundXValue / _usedScaleFactor, handledThisRoundYValue / _usedScaleFactor);

                        handledThisRoundXValue = nextRoundXValue;
                        handledThisRoundYValue = nextRoundYValue;
                    }
                }
                else
                {
                    // Write command.
                    this.WriteMoveWithoutCheck(nextRoundXValue, nextRoundYValue);

                    this.UpdateLogoPenPosition(xWriteFloat / _usedScaleFactor, yWriteFloat / _usedScaleFactor);
                }
            }
            else
            {
                _suppressFirstMove = false;
                // The position is advanced by the unscaled offset without writing anything, so the
                // next relative command is measured from the place the suppressed move would have
                // reached.
                this.UpdateLogoPenPosition(xWriteFloat, yWriteFloat);
            }
        }

        #endregion Write draw and move command

        #region Directly write draw and move command

        // This method is used to write 'draw' command to logo file directly without check.
        private void WriteDrawWithoutCheck(float xWriteFloat, float yWriteFloat)
        {
            // The rounding error carried from the previous command is subtracted before rounding.
            // This keeps the total written distance from drifting. Example: with 0 decimals and a
            // carry of 0, 1.4 is written as 1 and leaves a carry of -0.4. A next step of 1.4
            // becomes 1.8, is written as 2, and the total written is 3 against a true 2.8.
            float x1 = xWriteFloat - _cbnChangeX;
            float y1 = yWriteFloat - _cbnChangeY;

            float tmpX = (float)Math.Round(x1, this.WritingAccuracy);
            float tmpY = (float)Math.Round(y1, this.WritingAccuracy);

            // A step is written only if one axis, after rounding, reaches the smallest step.
            // Skipped steps still update the carry, so their distance is added to a later command
            // instead of being lost.
            if (((tmpX * tmpX) >= this.SquaredSmallestStep) || ((tmpY * tmpY) >= this.SquaredSmallestStep))
            {
                this.WriteDrawCommand(tmpX, tmpY);
            }

            // The carry is updated even when no command is written. This is why skipped small
            // steps build up instead of vanishing.
            _cbnChangeX = tmpX - x1;
            _cbnChangeY = tmpY - y1;
        }

        // This method is used to write 'move' command to logo file directly without check. 
        private void WriteMoveWithoutCheck(float xWriteFloat, float yWriteFloat)
        {
            // Uses the same carried rounding as draw commands, so moves and draws share one
            // running error.
            float x1 = xWriteFloat - _cbnChangeX;
            float y1 = yWriteFloat - _cbnChangeY;

            float tmpX = (float)Math.Round(x1, this.WritingAccuracy);
            float tmpY = (float)Math.Round(y1, this.WritingAccuracy);

            if (((tmpX * tmpX) >= this.SquaredSmallestStep) || ((tmpY * tmpY) >= this.SquaredSmallestStep))
            {
                this.WriteMoveCommand(tmpX, tmpY);
            }

            _cbnChangeX = tmpX - x1;
            _cbnChangeY = tmpY - y1;
        }

        #endregion Directly write draw and move command

        #region Directly write arc command

        // This method is used to write 'arc' command to logo file directly without check.
        private void WriteArcWithoutCheck(float xMoveStartToEnd, float yMoveStartToEnd, float xMoveStartToCenter, float yMoveStartToCenter)
        {
            // Arc end and center offsets are scaled, then both have the same carried rounding
            // error subtracted, but only the end's new error is carried forward, because the pen
            // ends at the arc end point and the center is only a reference.
            float x1 = (float)xMoveStartToEnd * _usedScaleFactor - _cbnChangeX;
            float y1 = (float)yMoveStartToEnd * _usedScaleFactor - _cbnChangeY;

            float x2 = (float)xMoveStartToCenter * _usedScaleFactor - _cbnChangeX;
            float y2 = (float)yMoveStartToCenter * _usedScaleFactor - _cbnChangeY;

            float xEnd = (float)Math.Round(x1, this.WritingAccuracy);
            float yEnd = (float)Math.Round(y1, this.WritingAccuracy);

            float xCenter = (float)Math.Round(x2, this.WritingAccuracy);
            float yCenter = (float)Math.Round(y2, this.WritingAccuracy);

            if (((xEnd * xEnd) >= this.SquaredSmallestStep) || ((yEnd * yEnd) >= this.SquaredSmallestStep) || ((xCenter * xCenter) >= this.SquaredSmallestStep) || ((yCenter * yCenter) >= this.SquaredSmallestStep))
            {
                this.WriteArcCommand(xEnd, yEnd, xCenter, yCenter);
            }

            _cbnChangeX = xEnd - x1;
            _cbnChangeY = yEnd - y1;

            // The pen position is advanced by the unscaled end offset, so it stays in drawing
            // units like every other update.
            this.UpdateLogoPenPosition(xMoveStartToEnd, yMoveStartToEnd);
        }

        #endregion  Directly write arc command

        #region Cut and update the writing step

        // This method cuts a step which is larger than the largest writing step.
        private void CutWritingStep(ref float xValue, ref float yValue, ref float handlenThisRoundXValue, ref float handlenThisRoundYValue)
        {
            // Cut larger steps.
            if (Math.Abs(xValue) > _largestWritingStepXDirection && Math.Abs(xValue) * _largestWritingStepYDirection >= Math.Abs(yValue) * _largestWritingStepXDirection)
            {
                handlenThisRoundXValue = _largestWritingStepXDirection;

                if (xValue < 0)
                {
                    handlenThisRoundXValue = handlenThisRoundXValue * -1;
                }

                // When x is over its limit by the larger ratio, x is cut to exactly the limit and y is cut in the same
                // ratio, so each piece keeps the direction of the whole step. Example: x=250,
                // y=100, limit 100 gives a piece of (100, 40), leaving (150, 60).
                handlenThisRoundYValue = handlenThisRoundXValue / xValue * yValue;

                xValue = xValue - handlenThisRoundXValue;
                yValue = yValue - handlenThisRoundYValue;
            }
            else if (Math.Abs(yValue) > _largestWritingStepYDirection)
            {
                handlenThisRoundYValue = _largestWritingStepYDirection;

                if (yValue < 0)
                {
                    handlenThisRoundYValue = handlenThisRoundYValue * -1;
                }

                // When y is over its limit by the larger ratio, the same proportional cut is made with the roles
                // of x and y swapped.
                handlenThisRoundXValue = handlenThisRoundYValue / yValue * xValue;

                yValue = yValue - handlenThisRoundYValue;
                xValue = xValue - handlenThisRoundXValue;
            }
            else
            {
                // The remainder fits within both limits, so the caller's handled values already
                // hold the last piece. Zeroing the remainder ends the caller's loop.
                xValue = 0;
                yValue = 0;
            }
        }

        #endregion Cut and update the writing step

        #region Update logo pen position.

        // This method is used to update logo pen position.       
        private void UpdateLogoPenPosition(float xWriteFloat, float yWriteFloat)
        {
            _logoPenPosition.X = _logoPenPosition.X + xWriteFloat;
            _logoPenPosition.Y = _logoPenPosition.Y + yWriteFloat;
        }

        #endregion Update logo pen position.

        #endregion Write logo code

        #region Algorithm

        #region Bezier algorithm

        // This method calculates the point on an ellipse at the specified angle.
        private static IxtadorPoint CalculateNewPoint(float angle, float majorAxisLength, float minorAxisLength, float rotationAngle, IxtadorPoint originPoint)
        {
            IxtadorPoint tempPoint = new IxtadorPoint();
            double newX1 = Math.Cos(rotationAngle);
            double newY1 = Math.Sin(rotationAngle);
            double newX2 = Math.Cos(angle);
            double newY2 = Math.Sin(angle);

            tempPoint.X = (float)((originPoint.X) + (majorAxisLength * newX2 * newX1) - (minorAxisLength * newY2 * newY1));
            tempPoint.Y = (float)((originPoint.Y) + (majorAxisLength * newX2 * newY1) + (minorAxisLength * newY2 * newX1));

            return tempPoint;
        }

        // This method accept four control points of Bezier path to calculate the point list along the Bezier path and put it to the list.
        private static void Bezier(IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3, IxtadorPoint point4, List<IxtadorPoint> outputPointList)
        {
            List<IxtadorPoint> pointList = new List<IxtadorPoint>();
            pointList.Add(point1.Clone());
            pointList.Add(point2.Clone());
            pointList.Add(point3.Clone());
            pointList.Add(point4.Clone());
            float deltaT = CalculateDeltaValue(pointList);

            float X;
            float Y;
            IxtadorPoint tmpP = new IxtadorPoint();

            outputPointList.Add(point1.Clone());

            // The curve is sampled at fixed t steps starting at t=0. The exact end point at t=1 is
            // added after the loop, because the float steps may never land on 1. The start point
            // is also added before the loop, so it appears twice.
            for (float t = 0; t < 1; t = t + deltaT)
            {
                X = (float)Math.Pow(1 - t, 3) * point1.X + 3 * t * (float)Math.Pow(1 - t, 2) * point2.X + 3 * (float)Math.Pow(t, 2) * (1 - t) * point3.X + (float)Math.Pow(t, 3) * point4.X;
                Y = (float)Math.Pow(1 - t, 3) * point1.Y + 3 * t * (float)Math.Pow(1 - t, 2) * point2.Y + 3 * (float)Math.Pow(t, 2) * (1 - t) * point3.Y + (float)Math.Pow(t, 3) * point4.Y;

                tmpP.X = X;
                tmpP.Y = Y;

                outputPointList.Add(tmpP.Clone());
            }

            float currentT = 1;

            X = (float)Math.Pow(1 - currentT, 3) * point1.X + 3 * currentT * (float)Math.Pow(1 - currentT, 2) * point2.X + 3 * (float)Math.Pow(currentT, 2) * (1 - currentT) * point3.X + (float)Math.Pow(currentT, 3) * point4.X;
            Y = (float)Math.Pow(1 - currentT, 3) * point1.Y + 3 * currentT * (float)Math.Pow(1 - currentT, 2) * point2.Y + 3 * (float)Math.Pow(currentT, 2) * (1 - currentT) * point3.Y + (float)Math.Pow(currentT, 3) * point4.Y;

            tmpP.X = X;
            tmpP.Y = Y;

            outputPointList.Add(tmpP.Clone());
        }

        // This method accept four control points of Bezier path to calculate the delta value used in Bezier path writing algorithm.
        private static float CalculateDeltaValue(List<IxtadorPoint> pointList)
        {
            float deltaValue = 0.01f;
            if (pointList.Count >= 4)
            {
                float fline1 = pointList[0].DistanceTo(pointList[3]);
                float longer = fline1;
                float fline2 = pointList[0].DistanceTo(pointList[1]);
                float fline3 = pointList[3].DistanceTo(pointList[2]);
                if (fline3 > fline2)
                {
                    fline2 = fline3;
                }

                // The ratio is the chord length divided by the longer control arm. Smaller ratios
                // and longer chords give a finer step. The step is never smaller than 0.001, which
                // caps each segment at 1001 samples.
                float ratio = fline1 / fline2;
                float ratioRound = 5;
                if (longer > 100000)
                {
                    if (ratio > 5)
                    {
                        deltaValue = 0.001f;
                    }
                    else if (ratio > 1)
                    {
                        deltaValue = 0.0025f;
                    }
                    else
                    {
                        deltaValue = 0.005f;
                    }
                }
                else if (longer > 10000)
                {
                    if (ratio > 5)
                    {
                        // Between 10,000 and 100,000 the step shrinks in proportion to the length.
                        // Example: a length of 50,000 with a ratio above 5 gives 1/(50,000/25) =
                        // 0.0005, which is then raised to 0.001.
                        deltaValue = 1 / (longer / (5 * ratioRound));
                    }
                    else if (ratio > 1)
                    {
                        deltaValue = 1 / (longer / (10 * ratioRound));
                    }
                    else
                    {
                        deltaValue = 1 / (longer / (25 * ratioRound));
                    }
                }
                else if (ratio > 5)
                {
                    deltaValue = 0.0025f;
                }
                else if (ratio > 1)
                {
                    deltaValue = 0.005f;
                }
                else
                {
                    deltaValue = 0.01f;
                }
            }

            if (deltaValue < 0.001f)
            {
                deltaValue = 0.001f;
            }

            return deltaValue;
        }

        // This method accpect a point with X and Y value and a matrix, the X and Y value of the point will be changed to the transformed value.
        private static void TransformPoint(ref float xPoint, ref float yPoint, Matrix transformMatrix)
        {
            // The elements of a System.Drawing Matrix are stored in the order m11, m12, m21, m22,
            // dx, dy. This maps them to the affine form x' = a·x + c·y + e, y' = b·x + d·y + f.
            float a = transformMatrix.Elements[0];
            float c = transformMatrix.Elements[2];
            float b = transformMatrix.Elements[1];
            float d = transformMatrix.Elements[3];
            float e = transformMatrix.Elements[4];
            float f = transformMatrix.Elements[5];

            float newX = (a * xPoint) + (c * yPoint) + e;
            float newY = (b * xPoint) + (d * yPoint) + f;
            xPoint = newX;
            yPoint = newY;
        }

        #endregion Bezier algorithm

        #region Loaded data of shape

        // This method is used to write loaded data float array.
        private void WriteLoadedDataOfShape(float[] loadedData, Matrix transformMatrix, IxtadorPoint logoPenPosition)
        {
            float virtualLogoPenPositionX = 0;
            float virtualLogoPenPositionY = 0;

            float virtualEndPixelGlobalX = 0;
            float virtualEndPixelGlobalY = 0;

            float xMove;
            float yMove;

            float virtulStartPixelGlobalX = logoPenPosition.X;
            float virtulStartPixelGlobalY = logoPenPosition.Y;

            int i = 0;
            // Commands are three values for 40 (move) and 41 (draw), and five values for 42 (arc).
            // The loop stops at the first unknown code. The bound leaves room for the two
            // operands.
            while (i < loadedData.Length - 2)
            {
                if (loadedData[i] == 40)
                {
                    // The command offsets add up in the shape's own coordinates. Both the start
                    // point and the end point are transformed, and their difference is written, so
                    // scaling, shear and rotation apply to the relative step.
                    virtualEndPixelGlobalX = virtualLogoPenPositionX + loadedData[i + 1];
                    virtualEndPixelGlobalY = virtualLogoPenPositionY + loadedData[i + 2];
                    virtulStartPixelGlobalX = virtualLogoPenPositionX;
                    virtulStartPixelGlobalY = virtualLogoPenPositionY;
                    virtualLogoPenPositionX = virtualEndPixelGlobalX;
                    virtualLogoPenPositionY = virtualEndPixelGlobalY;
                    TransformPoint(ref virtulStartPixelGlobalX, ref virtulStartPixelGlobalY, transformMatrix);
                    TransformPoint(ref virtualEndPixelGlobalX, ref virtualEndPixelGlobalY, transformMatrix);
                    xMove = virtualEndPixelGlobalX - virtulStartPixelGlobalX;
                    yMove = virtualEndPixelGlobalY - virtulStartPixelGlobalY;
                    this.WriteMoveOrdy(xMove, yMove);
                    i = i + 3;
                }
                else if (loadedData[i] == 41)
                {
                    virtualEndPixelGlobalX = virtualLogoPenPositionX + loadedData[i + 1];
                    virtualEndPixelGlobalY = virtualLogoPenPositionY + loadedData[i + 2];
                    virtulStartPixelGlobalX = virtualLogoPenPositionX;
                    virtulStartPixelGlobalY = virtualLogoPenPositionY;
                    virtualLogoPenPositionX = virtualEndPixelGlobalX;
                    virtualLogoPenPositionY = virtualEndPixelGlobalY;
                    TransformPoint(ref virtulStartPixelGlobalX, ref virtulStartPixelGlobalY, transformMatrix);
                    TransformPoint(ref virtualEndPixelGlobalX, ref virtualEndPixelGlobalY, transformMatrix);
                    xMove = virtualEndPixelGlobalX - virtulStartPixelGlobalX;
                    yMove = virtualEndPixelGlobalY - virtulStartPixelGlobalY;
                    this.WriteDrawOrdy(xMove, yMove);

                    i = i + 3;
                }
                else if (loadedData[i] == 42)
                {
                    IxtadorEllipticalArc ellipticalArc = LogoUtil.ArcFromCbn(virtualLogoPenPositionX, virtualLogoPenPositionY, loadedData[i + 1], loadedData[i + 2], loadedData[i + 3], loadedData[i + 4]);
                    // The pen is set to the last transformed end before the exploded arc is
                    // written. The arc's own polyline moves are then measured from that position,
                    // and the pen after the arc becomes the new end.
                    logoPenPosition.X = virtualEndPixelGlobalX;
                    logoPenPosition.Y = virtualEndPixelGlobalY;
                    IList<IxtadorShape> result = this.ExplodeEllipticalArcWithScaleAnMatrix(ellipticalArc, transformMatrix);
                    this.WriteShapeList(result);
                    virtualLogoPenPositionX = virtualLogoPenPositionX + loadedData[i + 1];
                    virtualLogoPenPositionY = virtualLogoPenPositionY + loadedData[i + 2];

                    virtualEndPixelGlobalX = logoPenPosition.X;
                    virtualEndPixelGlobalY = logoPenPosition.Y;
                    i = i + 5;
                }
                else
                {
                    break;
                }
            }

            // After the last command, the caller's pen position is left at the transformed end of
            // the data.
            logoPenPosition.X = virtualEndPixelGlobalX;
            logoPenPosition.Y = virtualEndPixelGlobalY;
        }

        // This method is used to write loaded data int array.
        private void WriteLoadedDataOfShape(int[] loadedData, Matrix transformMatrix)
        {
            float virtualLogoPenPositionX = 0;
            float virtualLogoPenPositionY = 0;

            float virtualEndPixelGlobalX = 0;
            float virtualEndPixelGlobalY = 0;

            float xMove;
            float yMove;

            float virtulStartPixelGlobalX = _logoPenPosition.X;
            float virtulStartPixelGlobalY = _logoPenPosition.Y;

            if (loadedData.Length > 2)
            {
                // The pen is reset to the origin only when there is at least one command. An empty
                // data set leaves the pen position unchanged.
                _logoPenPosition.Copy(0, 0);

                int i = 0;
                while (i < loadedData.Length - 2)
                {
                    if (loadedData[i] == 40)
                    {
                        virtualEndPixelGlobalX = virtualLogoPenPositionX + loadedData[i + 1];
                        virtualEndPixelGlobalY = virtualLogoPenPositionY + loadedData[i + 2];
                        virtulStartPixelGlobalX = virtualLogoPenPositionX;
                        virtulStartPixelGlobalY = virtualLogoPenPositionY;
                        virtualLogoPenPositionX = virtualEndPixelGlobalX;
                        virtualLogoPenPositionY = virtualEndPixelGlobalY;
                        TransformPoint(ref virtulStartPixelGlobalX, ref virtulStartPixelGlobalY, transformMatrix);
                        TransformPoint(ref virtualEndPixelGlobalX, ref virtualEndPixelGlobalY, transformMatrix);
                        xMove = virtualEndPixelGlobalX - virtulStartPixelGlobalX;
                        yMove = virtualEndPixelGlobalY - virtulStartPixelGlobalY;
                        this.WriteMoveOrdy(xMove, yMove);

                        i = i + 3;
                    }
                    else if (loadedData[i] == 41)
                    {
                        virtualEndPixelGlobalX = virtualLogoPenPositionX + loadedData[i + 1];
                        virtualEndPixelGlobalY = virtualLogoPenPositionY + loadedData[i + 2];
                        virtulStartPixelGlobalX = virtualLogoPenPositionX;
                        virtulStartPixelGlobalY = virtualLogoPenPositionY;
                        virtualLogoPenPositionX = virtualEndPixelGlobalX;
                        virtualLogoPenPositionY = virtualEndPixelGlobalY;
                        TransformPoint(ref virtulStartPixelGlobalX, ref virtulStartPixelGlobalY, transformMatrix);
                        TransformPoint(ref virtualEndPixelGlobalX, ref virtualEndPixelGlobalY, transformMatrix);
                        xMove = virtualEndPixelGlobalX - virtulStartPixelGlobalX;
                        yMove = virtualEndPixelGlobalY - virtulStartPixelGlobalY;
                        this.WriteDrawOrdy(xMove, yMove);

                        i = i + 3;
                    }
                    else if (loadedData[i] == 42)
                    {
                        IxtadorEllipticalArc ellipticalArc = LogoUtil.ArcFromCbn(virtualLogoPenPositionX, virtualLogoPenPositionY, loadedData[i + 1], loadedData[i + 2], loadedData[i + 3], loadedData[i + 4]);
                        _logoPenPosition.X = virtualEndPixelGlobalX;
                        _logoPenPosition.Y = virtualEndPixelGlobalY;
                        IList<IxtadorShape> result = this.ExplodeEllipticalArcWithScaleAnMatrix(ellipticalArc, transformMatrix);
                        this.WriteShapeList(result);
                        virtualLogoPenPositionX = virtualLogoPenPositionX + loadedData[i + 1];
                        virtualLogoPenPositionY = virtualLogoPenPositionY + loadedData[i + 2];

                        virtualEndPixelGlobalX = _logoPenPosition.X;
                        virtualEndPixelGlobalY = _logoPenPosition.Y;

                        i = i + 5;
                    }
                    else
                    {
                        break;
                    }
                }

                // The end is only known after the loop, so the writer pen is moved to it here.
                _logoPenPosition.X = virtualEndPixelGlobalX;
                _logoPenPosition.Y = virtualEndPixelGlobalY;
            }
        }

        #endregion Loaded data of shape

        #region Control line

        // This method is used to produce geometry shapes result from a logo arc's cache.
        private List<IxtadorShape> ExplodeEllipticalArcWithScaleAnMatrix(IxtadorEllipticalArc ellipticalArc, Matrix transformMatrix)
        {
            List<IxtadorShape> resultShapes = new List<IxtadorShape>();

            // A positive sweep means counter-clockwise, unless the transform mirrors the arc. This
            // decides which way the refitted arc's end angle is wrapped.
            bool isCounterClockWise = (ellipticalArc.SweepAngle > 0) == ((transformMatrix.Elements[0] * transformMatrix.Elements[3]) - (transformMatrix.Elements[1] * transformMatrix.Elements[2]) >= 0);

            IxtadorShape shapeOfArc = null;

            float xx = transformMatrix.Elements[0];
            float xy = transformMatrix.Elements[2];

            float yx = transformMatrix.Elements[1];
            float yy = transformMatrix.Elements[3];

            float offx = transformMatrix.Elements[4];
            float offy = transformMatrix.Elements[5];

            ShapeExplodeResult expRes = ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);

            for (int i = 0; i < expRes.ResultShapes.Count; i++)
            {
                IxtadorPolyline transformedExplodedShapeInstance = (IxtadorPolyline)expRes.ResultShapes[i];

                transformedExplodedShapeInstance = (IxtadorPolyline)transformedExplodedShapeInstance.Transform(xx, xy, yx, yy, offx, offy);

                PolylineSimplifier.SimplifyPolyline(transformedExplodedShapeInstance, this.MinSegmentSizeToExplode);

                List<IxtadorPoint> vertices = transformedExplodedShapeInstance.Vertices;

                if (transformedExplodedShapeInstance.Vertices.Count > 0)
                {
                    // A circle needs three points. When the first three points and the last three
                    // points give the same center, within 0.01% of the radius, the polyline is
                    // replaced by one circular arc. Otherwise the polyline is kept.
                    if (vertices.Count >= 3)
                    {
                        shapeOfArc = CalculateArc(vertices, isCounterClockWise);
                    }

                    if (shapeOfArc == null)
                    {
                        shapeOfArc = transformedExplodedShapeInstance;
                    }

                    resultShapes.Add(shapeOfArc);
                }
            }

            return resultShapes;
        }

        // use a logo writing cache to creat a logo arc with 3 points.
        private static IxtadorEllipticalArc CalculateArc(List<IxtadorPoint> pointList, bool isCounterClockWise)
        {
            IxtadorPoint firstPoint1 = pointList[0];
            IxtadorPoint secondPoint1 = pointList[1];
            IxtadorPoint thirdPoint1 = pointList[2];

            IxtadorPoint firstPoint2 = pointList[pointList.Count - 3];
            IxtadorPoint secondPoint2 = pointList[pointList.Count - 2];
            IxtadorPoint thirdPoint2 = pointList[pointList.Count - 1];

            IxtadorEllipticalArc arcResult = null;

            IxtadorPoint center1 = CalculateCenterPoint(firstPoint1, secondPoint1, thirdPoint1);
            float xAxisLength = center1.DistanceTo(firstPoint1);

            IxtadorPoint center2 = CalculateCenterPoint(firstPoint2, secondPoint2, thirdPoint2);

            if (MathUtil.FloatEq(center1.DistanceTo(center2), 0, xAxisLength * 0.0001f))
            {
                IxtadorPoint arcCenter = new IxtadorPoint(center1.X, center1.Y);
                float angle1 = (float)Math.Atan2((firstPoint1.Y - arcCenter.Y) / xAxisLength, (firstPoint1.X - arcCenter.X) / xAxisLength);

                float angle2 = (float)Math.Atan2((thirdPoint2.Y - arcCenter.Y) / xAxisLength, (thirdPoint2.X - arcCenter.X) / xAxisLength);

                // The end angle is wrapped by whole turns so that it lies on the side of the start
                // that matches the sweep direction. The sweep sign then follows the original arc.
                if (isCounterClockWise)
                {
                    while (angle2 > angle1)
                    {
                        angle2 = angle2 - (float)Math.PI * 2;
                    }

                    while (angle2 < angle1)
                    {
                        angle2 = angle2 + (float)Math.PI * 2;
                    }
                }
                else
                {
                    while (angle2 < angle1)
                    {
                        angle2 = angle2 + (float)Math.PI * 2;
                    }

                    while (angle2 > angle1)
                    {
                        angle2 = angle2 - (float)Math.PI * 2;
                    }
                }

                if (arcResult == null)
                {
                    arcResult = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    arcResult.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

                    arcResult.MajorLength = xAxisLength;
                    arcResult.RatioMinorMajor = 1;
                    arcResult.CenterPoint = arcCenter;
                    arcResult.StartAngle = angle1;
                    arcResult.SweepAngle = angle2 - angle1;
                    arcResult.AxisAngle = 0;
                }
            }

            return arcResult;
        }

        // This method calculates the center point of the circle through three points.
        private static IxtadorPoint CalculateCenterPoint(IxtadorPoint firstPoint, IxtadorPoint secondPoint, IxtadorPoint thirdPoint)
        {
            IxtadorPoint resultPoint = new IxtadorPoint();

            double oneMidpointX = (firstPoint.X + secondPoint.X) / 2;
            double oneMidpointY = (firstPoint.Y + secondPoint.Y) / 2;

            double twoMidpointX = (thirdPoint.X + secondPoint.X) / 2;
            double twoMidpointY = (thirdPoint.Y + secondPoint.Y) / 2;

            // The center is found where the perpendicular bisectors of two chords cross. Vertical
            // chords are handled on their own branches because their slope would divide by zero.
            if (firstPoint.X != secondPoint.X)
            {
                if (thirdPoint.X != secondPoint.X)
                {
                    double oneSlope = (double)(secondPoint.Y - firstPoint.Y) / (double)(secondPoint.X - firstPoint.X);
                    double twoSlope = (double)(thirdPoint.Y - secondPoint.Y) / (double)(thirdPoint.X - secondPoint.X);

                    double temOne = oneMidpointY + (oneMidpointX / oneSlope);
                    double temTwo = twoMidpointY + (twoMidpointX / twoSlope);

                    resultPoint.X = (float)((temTwo - temOne) * oneSlope * twoSlope / (oneSlope - twoSlope));
                    resultPoint.Y = (float)((temOne * oneSlope - temTwo * twoSlope) / (oneSlope - twoSlope));
                }
                else
                {
                    double oneSlope = (double)(secondPoint.Y - firstPoint.Y) / (double)(secondPoint.X - firstPoint.X);

                    double temOne = oneMidpointY + (oneMidpointX / oneSlope);

                    resultPoint.X = secondPoint.X;
                    resultPoint.Y = (float)((twoMidpointX / -oneSlope) + temOne);
                }
            }
            else
            {
                double twoSlope = (double)(secondPoint.Y - thirdPoint.Y) / (double)(secondPoint.X - thirdPoint.X);

                double temTwo = twoMidpointY + (twoMidpointX / twoSlope);

                resultPoint.X = secondPoint.X;
                resultPoint.Y = (float)((-oneMidpointX / twoSlope) + temTwo);
            }

            return resultPoint;
        }

        #endregion Control line

        #region Ellipse, ellipse arc

        // This method is used to write a circular arc with logo arc commands.
        private void WriteArcUseCircle(IxtadorEllipticalArc ellipticalArc)
        {
            float xAxisLength = ellipticalArc.MajorLength;
            float yAxisLength = ellipticalArc.RatioMinorMajor * xAxisLength;
            float angle = ellipticalArc.AxisAngle;
            float angleStart = ellipticalArc.StartAngle;
            float angleDelta = ellipticalArc.SweepAngle;
            float currAngle;
            float moveStepAngle;
            IxtadorPoint center = ellipticalArc.CenterPoint;

            // Write move first.
            IxtadorPoint first = CalculateNewPoint(angleStart, xAxisLength, yAxisLength, angle, center);
            float xMove = first.X - _logoPenPosition.X;
            float yMove = first.Y - _logoPenPosition.Y;
            this.WriteMoveOrdy(xMove, yMove);

            // Calculate the real bulge of the arc.
            angleDelta = angleDelta < 0 ? -1.0f * angleDelta : angleDelta;
            // The sweep is divided into equal pieces of at most a quarter turn. Example: a sweep
            // of 3π/2 gives 3 pieces of π/2 each.
            int arcCount = (int)Math.Ceiling(angleDelta / (Math.PI / 2));
            moveStepAngle = angleDelta / arcCount;

            // The signed sweep is restored, so the loop can step in the arc's own direction using
            // the positive step size.
            angleDelta = ellipticalArc.SweepAngle;

            if (angleDelta > 0)
            {
                while (angleDelta > 0)
                {
                    currAngle = angleStart + moveStepAngle;
                    // The last piece is clamped to the exact end angle, so float drift in the step
                    // cannot overshoot the arc.
                    if (currAngle > angleStart + angleDelta)
                    {
                        currAngle = angleStart + angleDelta;
                        angleDelta = 0;
                    }
                    else
                    {
                        angleDelta -= moveStepAngle;
                    }

                    this.WriteArcCb(center, ref angleStart, currAngle, xAxisLength, yAxisLength, angle);
                }
            }
            else if (angleDelta < 0)
            {
                while (angleDelta < 0)
                {
                    currAngle = angleStart - moveStepAngle;
                    if (currAngle < angleStart + angleDelta)
                    {
                        currAngle = angleStart + angleDelta;
                        angleDelta = 0;
                    }
                    else
                    {
                        angleDelta += moveStepAngle;
                    }

                    this.WriteArcCb(center, ref angleStart, currAngle, xAxisLength, yAxisLength, angle);
                }
            }
        }

        // This method is used to write an arc in next round.
        private void WriteArcCb(IxtadorPoint center, ref float angleStart, float currAngle, float xAxisLength, float yAxisLength, float angle)
        {
            IxtadorPoint p0 = CalculateNewPoint(angleStart, xAxisLength, yAxisLength, angle, center);
            IxtadorPoint p1 = CalculateNewPoint(currAngle, xAxisLength, yAxisLength, angle, center);
            // Both offsets are taken from the piece's start point, the end offset and the center
            // offset, which is the form arc commands use.
            float x = p1.X - p0.X, y = p1.Y - p0.Y;
            float xc = center.X - p0.X, yc = center.Y - p0.Y;
            this.WriteArc(x, y, xc, yc, angleStart, xAxisLength, center, currAngle);
            angleStart = currAngle;
        }

        // This method is used to write logo arc command.
        private void WriteArc(float xMoveStartToEnd, float yMoveStartToEnd, float xMoveStartToCenter, float yMoveStartToCenter, float angleStart, float majorAxisLength, IxtadorPoint center, float angleEnd)
        {
            if (_enableWritingLimit)
            {
                float writeXMoveStartToEnd = Math.Abs(xMoveStartToEnd * _usedScaleFactor);
                float writeYMoveStartToEnd = Math.Abs(yMoveStartToEnd * _usedScaleFactor);
                float writeXMoveStartToCenter = Math.Abs(xMoveStartToCenter * _usedScaleFactor);
                float writeYMoveStartToCenter = Math.Abs(yMoveStartToCenter * _usedScaleFactor);

                // When any scaled offset of the arc piece goes over a step limit, the piece is
                // turned into a polyline instead. The line writers can split lines, but arc
                // commands cannot be split.
                if ((writeXMoveStartToEnd > _largestWritingStepXDirection) ||
                    (writeYMoveStartToEnd > _largestWritingStepYDirection) ||
                    (writeXMoveStartToCenter > _largestWritingStepXDirection) ||
                    (writeYMoveStartToCenter > _largestWritingStepYDirection))
                {
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    arc.StartAngle = angleStart;
                    arc.MajorLength = majorAxisLength;
                    arc.CenterPoint = center;
                    arc.SweepAngle = angleEnd - angleStart;
                    this.ExplodeArcAndWriteArc(arc);
                }
                else
                {
                    this.WriteArcWithoutCheck(xMoveStartToEnd, yMoveStartToEnd, xMoveStartToCenter, yMoveStartToCenter);
                }
            }
            else
            {
                this.WriteArcWithoutCheck(xMoveStartToEnd, yMoveStartToEnd, xMoveStartToCenter, yMoveStartToCenter);
            }
        }

        // This method is used to explode and write the ellipticalArc.
        private void ExplodeArcAndWriteArc(IxtadorEllipticalArc ellipticalArc)
        {
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
            IList<IxtadorShape> shapes = result.ResultShapes;

            for (int i = 0; i < shapes.Count; ++i)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)shapes[i];
                PolylineSimplifier.SimplifyPolyline(polyline, this.MinSegmentSizeToExplode);
                this.WriteShapePolyline(polyline);
            }
        }

        // This method is used to write loaded command data of a hatch.
        private void WriteLoadedDataOfShape(float[] loadedData)
        {
            int i = 0;

            // Hatch data is already in document coordinates relative to the pen origin set by the
            // caller. Codes 40, 41, 42 and 466 take the listed operand counts, and any other code
            // stops the writing.
            while (i < loadedData.Length)
            {
                if (loadedData[i] == 40)
                {
                    this.WriteMoveOrdy(loadedData[i + 1], loadedData[i + 2]);
                    i = i + 3;
                }
                else if (loadedData[i] == 41)
                {
                    this.WriteDrawOrdy(loadedData[i + 1], loadedData[i + 2]);
                    i = i + 3;
                }
                else if (loadedData[i] == 42)
                {
                    // Arc data goes straight to the unchecked writer, so hatch arcs are not split
                    // by the step limits.
                    this.WriteArcWithoutCheck(loadedData[i + 1], loadedData[i + 2], loadedData[i + 3], loadedData[i + 4]);
                    i = i + 5;
                }
                else if (loadedData[i] == 466)
                {
                    // The point is scaled and rounded with the same carry as moves and draws, and
                    // the pen moves on by it.
                    float x1 = (loadedData[i + 1] * _usedScaleFactor) - _cbnChangeX;
                    float y1 = (loadedData[i + 2] * _usedScaleFactor) - _cbnChangeY;
                    float tmpX = (float)Math.Round(x1, this.WritingAccuracy);
                    float tmpY = (float)Math.Round(y1, this.WritingAccuracy);
                    if (((tmpX * tmpX) >= this.SquaredSmallestStep) || ((tmpY * tmpY) >= this.SquaredSmallestStep))
                    {
                        this.WritePointCommand(tmpX, tmpY);
                    }

                    _cbnChangeX = tmpX - x1;
                    _cbnChangeY = tmpY - y1;
                    this.UpdateLogoPenPosition(loadedData[i + 1], loadedData[i + 2]);
                    i = i + 3;
                }
                else
                {
                    break;
                }
            }
        }

        #endregion Ellipse, ellipse arc

        #endregion Algorithm

        #region Write logo file header

        // This method can write the header information of logo code file.
        private void WriteHeaderInfo()
        {
            IxtadorRectangle rectangle = DocumentOfShapes.DocumentBoundingBox;

            float scale = _usedScaleFactor;

            if (rectangle == null)
            {
                rectangle = new IxtadorRectangle();
            }

            // Write header into the file.

            _writer.WriteLine(ResourceStrings.LogoHeaderComment1);
            _writer.WriteLine(ResourceStrings.LogoHeaderComment2);
            // Header lines 3 and 4 are in document units, lines 5 to 8 are scaled, and the banner
            // comment is written again at the end.
            _writer.WriteLine(ResourceStrings.LogoHeaderComment3 + rectangle.UpperRightPoint.X.ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoHeaderComma + rectangle.UpperRightPoint.Y.ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoWriterHeaderBracket);
            _writer.WriteLine(ResourceStrings.LogoHeaderComment4 + rectangle.LowerLeftPoint.X.ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoHeaderComma + rectangle.LowerLeftPoint.Y.ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoWriterHeaderBracket);
            _writer.WriteLine(ResourceStrings.LogoHeaderComment5 + (rectangle.UpperRightPoint.X * scale).ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoHeaderComma + (rectangle.UpperRightPoint.Y * scale).ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoWriterHeaderBracket);
            _writer.WriteLine(ResourceStrings.LogoHeaderComment6 + (rectangle.LowerLeftPoint.X * scale).ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoHeaderComma + (rectangle.LowerLeftPoint.Y * scale).ToString(_numberFormat, CultureInfo.InvariantCulture) + ResourceStrings.LogoWriterHeaderBracket);
            _writer.WriteLine(ResourceStrings.LogoHeaderComment7 + (rectangle.Height * scale).ToString(_numberFormat, CultureInfo.InvariantCulture));
            _writer.WriteLine(ResourceStrings.LogoHeaderComment8 + (rectangle.Width * scale).ToString(_numberFormat, CultureInfo.InvariantCulture));
            _writer.WriteLine(ResourceStrings.LogoHeaderComment9 + this.DocumentOfShapes.Units.ToString());
            _writer.WriteLine(ResourceStrings.LogoHeaderComment1);
        }

        #endregion Write logo file header

        #region Others

        /// <summary>
        /// This method will write the subshapes of the shape.
        /// </summary>
        /// <param name="shape">The shape which subshapes will been writen.</param>
        private void WriteSubShapes(IxtadorShape shape)
        {
            // With a zero minimum segment size, these composite shapes write nothing.
            if (this.MinSegmentSizeToExplode != 0f)
            {
                ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.None, true, this.MinSegmentSizeToExplode);
                foreach (IxtadorShape subshape in result.ResultShapes)
                {
                    this.WriteShape(subshape);
                }
            }
        }

        #endregion Others

        #endregion Logo util methods
    }
}
