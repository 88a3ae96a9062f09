using App.Fonts;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Writers.Cmd;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Ixtador.Conversion.Files.Writers
{
    /// <summary>
    /// The class is used by the <see cref="FileConverter"/>. It takes in a 
    /// list of shapes and generates the Cmd file output.
    /// </summary>
    [FileConversionComponent(ConversionType.Write, typeof(CmdWriter), "CMD")]
    public sealed class CmdWriter : FileWriter
    {
        private IxtadorPoint _currentPosition;
        
        #region Private Member variables

        private StreamWriter _commandWriter;

        /// <summary>
        /// Set true if there is a limit regarding the larges step the Cmd Writer can move;
        /// otherwise false
        /// </summary>
        private bool _isWritingLimit;

        /// <summary>
        /// Precision the cost writes the coordinates in the Cmd file. Depends on the value of the
        /// parameter "Writing accuracy".
        /// </summary>
        private string _cultureFormatString;

        /// <summary>
        /// Holds the value of the rest while dividing a dimention "x" or "y" with the
        /// <see cref="Scale"/>. "Scale" cannot be the same as "Writing accouracy" becasue
        /// inaccecrases :
        /// float1 = 0.0007137 then scale = 1000
        /// End result should be rounded to 0.001 because of the "writing accouracy" it is needed to
        /// round the end result to 3 digits after comma = 0.001.
        /// This also means the rest = 0.0000137
        /// </summary>
        private float _rest;

        /// <summary>
        /// Holds the rest of the y dimension in the same way as <see cref="_rest"/> does for the x dimension.
        /// </summary>
        private float _offY;

        private float _largestWritingStepXDirection;
        private float _largestWritingStepYDirection;

        /// <summary>
        /// Counter for the actual layer.
        /// </summary>
        private int _actualLayerIndex;

        /// <summary>
        /// Holds the custom commands which is inserted for a custom Cmd***<see cref="CustomCommandsInsertingEventArgs"/> or
        /// Cmd***<see cref="LayerWiseCustomCommandsInsertingEventArgs"/> to the output file.
        /// </summary>
        private IList<string> _customCommands;

        private EventHandler<FoundNewHatchedTextEventArgs> newHatchedTextFound;

        public event EventHandler<FoundNewHatchedTextEventArgs> HatchedTextFound
        {
            // The handler is added and removed without locks, through compare-and-swap, and the
            // loop retries if another thread changed it in between.
            add
            {
                EventHandler<FoundNewHatchedTextEventArgs> prevHandler;
                EventHandler<FoundNewHatchedTextEventArgs> nextHandler;

                do
                {
                    prevHandler = this.newHatchedTextFound;
                    nextHandler = (EventHandler<FoundNewHatchedTextEventArgs>)Delegate.Combine(prevHandler, value);
                }
                while (prevHandler != System.Threading.Interlocked.CompareExchange<EventHandler<FoundNewHatchedTextEventArgs>>(ref this.newHatchedTextFound, nextHandler, prevHandler));
            }
            remove
            {
                EventHandler<FoundNewHatchedTextEventArgs> prevHandler;
                EventHandler<FoundNewHatchedTextEventArgs> nextHandler;

                do
                {
                    prevHandler = this.newHatchedTextFound;
                    nextHandler = (EventHandler<FoundNewHatchedTextEventArgs>)Delegate.Remove(prevHandler, value);
                }
                while (prevHandler != System.Threading.Interlocked.CompareExchange<EventHandler<FoundNewHatchedTextEventArgs>>(ref this.newHatchedTextFound, nextHandler, prevHandler));
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CmdWriter"/> class.
        /// </summary>
        public CmdWriter() : base()
        {
            _currentPosition = new IxtadorPoint();
            //Needed to read out the correct settings for this writer.
            WriterSettingInstance = new CmdWriterSetting();

            // The global and layer event arguments share one list. InsertCustomCommands clears it
            // after writing, so commands are written only once.
            CustomCommandsInsertingEventArgs customCommandsInsertingEventArgs = new CustomCommandsInsertingEventArgs();
            this._customCommands = new List<string>();
            customCommandsInsertingEventArgs.CustomCommands = this._customCommands;
            customCommandsInsertingEventArgs.WriterType = FileWriterType.Cmd;

            this.CustomCommandsInsertingInstance = customCommandsInsertingEventArgs;

            LayerWiseCustomCommandsInsertingEventArgs layerWiseCustomCommandsInsertingEventArgs = new LayerWiseCustomCommandsInsertingEventArgs();
            layerWiseCustomCommandsInsertingEventArgs.CustomCommands = this._customCommands;
            layerWiseCustomCommandsInsertingEventArgs.WriterType = FileWriterType.Cmd;

            this.LayerWiseCustomCommandsInsertingInstance = layerWiseCustomCommandsInsertingEventArgs;
        }

        /// <inheritdoc/>
        protected override bool Initialize()
        {
            bool returnValue = true;

            try
            {
                _commandWriter = new StreamWriter(this.WritingStream);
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

            //Needed to read out the correct settings for this writer. Solution fixed SW-1060
            this._cultureFormatString = "F" + WritingAccuracy.ToString(CultureInfo.InvariantCulture);
            // The limits are read at the start of every write and compared with scaled steps, so
            // they are in output units.
            this._largestWritingStepXDirection = ((CmdWriterSetting)WriterSettingInstance).LargestWritingStepXDirection;
            this._largestWritingStepYDirection = ((CmdWriterSetting)WriterSettingInstance).LargestWritingStepYDirection;
            this._isWritingLimit = ((CmdWriterSetting)WriterSettingInstance).EnableWritingLimit;

            if (_commandWriter != null)
            {
                WriteFileHeader();

                this._customCommands = CustomCommandsInsertingInstance.CustomCommands;

                if (this._customCommands.Count > 0)
                {
                    InsertCustomCommands();
                }
                _commandWriter.WriteLine(string.Empty);
            }
        }

        /// <inheritdoc/>
        protected override void OnBeforeWritingLayer()
        {
            base.OnBeforeWritingLayer();
            this._customCommands = LayerWiseCustomCommandsInsertingInstance.CustomCommands;

            // Custom layer commands take the place of the default layer comment. When there are
            // any, the layer end comment is skipped, so _actualLayerIndex is not incremented.
            if (this._customCommands.Count == 0)
            {
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentLayer + DocumentOfShapes.LayerList[_actualLayerIndex].LayerName + ResourceStrings.CmdWriterCommentStart);
            }
            else
            {
                // insert it before the layer writing starts
                InsertCustomCommands();
            }
        }

        /// <inheritdoc/>
        protected override void OnAfterWrittenLayer()
        {
            base.OnAfterWrittenLayer();
            this._customCommands = LayerWiseCustomCommandsInsertingInstance.CustomCommands;

            if (this._customCommands.Count == 0)
            {
                // The index moves on only here, at the end of a layer that has no custom commands.
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentLayer + DocumentOfShapes.LayerList[_actualLayerIndex++].LayerName + ResourceStrings.CmdWriterCommentEnd);
            }
            else
            {
                // insert it after the layer writing ended
                InsertCustomCommands();
            }
            _commandWriter.WriteLine(string.Empty);
        }

        /// <inheritdoc/>
        protected override void OnAfterWrittenShapes()
        {
            base.OnAfterWrittenShapes();
            this._customCommands = CustomCommandsInsertingInstance.CustomCommands;

            if (this._customCommands.Count > 0)
            {
                InsertCustomCommands();
            }

            if (_commandWriter != null)
            {
                // Closing the writer also closes the stream under it. A second write session on
                // this instance would need Initialize to run again.
                _commandWriter.Close();
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeLine(IxtadorLine line)
        {
            float xDimension = line.StartPoint.X - _currentPosition.X;
            float yDimension = line.StartPoint.Y - _currentPosition.Y;

            // First move, then draw
            Move(xDimension, yDimension);

            xDimension = line.EndPoint.X - _currentPosition.X;
            yDimension = line.EndPoint.Y - _currentPosition.Y;

            this.Draw(xDimension, yDimension);
        }

        /// <inheritdoc/>
        protected override void WriteShapePolyline(IxtadorPolyline polyline)
        {
            IList<IxtadorPoint> vertices = polyline.Vertices;
            int curVertex;
            // A closed polyline draws one more segment back to vertex 0, using index % Count. With
            // no vertices the loop does not run, because endVertex is −1 or 0.
            int endVertex = polyline.Closed ? vertices.Count : vertices.Count - 1;

            if (vertices.Count > 0)
            {
                // First move, then draw
                float xDimension = vertices[0].X - _currentPosition.X;
                float yDimension = vertices[0].Y - _currentPosition.Y;
                Move(xDimension, yDimension);
            }
            for (curVertex = 1; curVertex <= endVertex; curVertex++)
            {
                // Vertex-to-vertex deltas are used instead of deltas from the current position.
                // Draw updates the position from these same deltas.
                float xDimension = vertices[curVertex % vertices.Count].X - vertices[curVertex - 1].X;
                float yDimension = vertices[curVertex % vertices.Count].Y - vertices[curVertex - 1].Y;

                Draw(xDimension, yDimension);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeDot(IxtadorDot dot)
        {
            // Move to the dot
            float xDimension = dot.X - _currentPosition.X;
            float yDimension = dot.Y - _currentPosition.Y;

            xDimension *= Scale;
            yDimension *= Scale;

            float xDimNext = xDimension;
            float yDimNext = yDimension;

            // Dots are always split at the largest step, even when the writing limit is off. Only
            // the last piece is written as a dot. The earlier pieces are written as moves.
            while (xDimNext != 0 || yDimNext != 0)
            {
                GetXYWhenStepCaped(ref xDimNext, ref yDimNext, ref xDimension, ref yDimension);
                if (xDimNext == 0 && yDimNext == 0)
                {
                    float xDimAct = xDimension - _rest;
                    float yDimAct = yDimension - _offY;

                    float xDimRound = (float)Math.Round(xDimAct, WritingAccuracy);
                    float yDimRound = (float)Math.Round(yDimAct, WritingAccuracy);

                    if (System.Math.Pow(xDimRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDimRound, 2) >= SquaredSmallestStep)
                    {
                        InjectDotCoordinatesEvent(xDimRound, yDimRound);
                    }

                    _rest = xDimRound - xDimAct;
                    _offY = yDimRound - yDimAct;

                    UpdatePosition(xDimension / Scale, yDimension / Scale);
                }
                else
                {
                    // Move scales its input again, so the already scaled step is divided by Scale
                    // first. Move also applies the limit only when it is enabled.
                    Move(xDimension / Scale, yDimension / Scale);
                    xDimension = xDimNext;
                    yDimension = yDimNext;
                }
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeCircularArc(IxtadorEllipticalArc circularArc)
        {
            LoadEllipticalArc(circularArc);
        }

        /// <inheritdoc/>
        protected override void WriteShapeCircle(IxtadorEllipticalArc circle)
        {
            LoadEllipticalArc(circle);
        }

        /// <inheritdoc/>
        protected override void WriteShapeEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            //Ellipse becomes a polyline first, then draws polyline
            LoadExplodedEllipticalArc(ellipticalArc);
        }

        /// <inheritdoc/>
        protected override void WriteShapeEllipse(IxtadorEllipticalArc ellipse)
        {
            //Ellipse becomes a polyline first, then draws polyline
            LoadExplodedEllipticalArc(ellipse);
        }

        /// <inheritdoc/>
        protected override void WriteShapeBezierPath(IxtadorBezierPath bezierPath)
        {
            // This is the simplifier tolerance in drawing units, fixed for curves whatever the
            // writing accuracy.
            float acc = 0.001f;
            List<IxtadorPoint> pathPoints = new List<IxtadorPoint>();

            // Get the points from the path
            foreach (IxtadorPoint p in bezierPath.ControlPoints)
            {
                pathPoints.Add(p);
            }

            List<IxtadorPoint> points = new List<IxtadorPoint>();
            int i;
            // The control points are read as cubic segments that share end points: 0–3, 3–6, and
            // so on. Points left over at the end that do not make a full segment are ignored.
            for (i = 0; i < pathPoints.Count - 3; i += 3)
            {
                IxtadorPoint startPoint = pathPoints[i];
                IxtadorPoint firstControlPoint = pathPoints[i + 1];
                IxtadorPoint secondControlPoint = pathPoints[i + 2];
                IxtadorPoint endPoint = pathPoints[i + 3];

                AddPointsFromBezier(startPoint, firstControlPoint, secondControlPoint, endPoint, points);
            }

            PolylineSimplifier.SimplifyPolyline(points, acc);

            if (points.Count > 0)
            {
                // First move, then draw
                float xDimension = points[0].X - _currentPosition.X;
                float yDimension = points[0].Y - _currentPosition.Y;
                Move(xDimension, yDimension);

                for (i = 1; i < points.Count; i++)
                {
                    float vertXDim = points[i].X - points[i - 1].X;
                    float vertYDim = points[i].Y - points[i - 1].Y;

                    Draw(vertXDim, vertYDim);
                }

                // The position is snapped to the exact last point, to drop the float drift left by
                // the summed deltas.
                _currentPosition.Copy(points[points.Count - 1]);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeGroup(IxtadorGroup group)
        {
            // Groups become a list of shapes first, then draws list of shapes
            foreach (IxtadorShape groupShape in group.ShapeList)
            {
                WriteShape(groupShape);
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeHatch(IxtadorHatch hatch)
        {
            // Hatches become a list of shapes first, then draws list of shapes
            float[] data = hatch.GetLoadedData();

            // Hatch data is relative to the drawing origin, so the tool moves there first.
            float xDimension = 0 - _currentPosition.X;
            float yDimension = 0 - _currentPosition.Y;
            Move(xDimension, yDimension);
            _currentPosition.Copy(0, 0);
            this.DrawLogo(data);
        }

        /// <inheritdoc/>
        protected override void WriteShapePath(IxtadorPath path)
        {
            IList<Subpath> subPathList = path.SubpathList;
            for (int currentSubpath = 0; currentSubpath < subPathList.Count; currentSubpath++)
            {
                IxtadorShape shape = null;
                if (currentSubpath == 0)
                {
                    // First sub path must have the same starting point as the path
                    shape = subPathList[currentSubpath].GetShape(path.StartPointOfPath);
                }
                else
                {
                    // Subsequent sub paths start where the previous ends
                    shape = subPathList[currentSubpath].GetShape(subPathList[currentSubpath - 1].SubpathEndPoint);
                }

                if (shape != null)
                {
                    // Write the shapes of the subpath
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            WriteShapePolyline((IxtadorPolyline)shape);
                            break;
                        case IxtadorShapeType.BezierPath:
                            WriteShapeBezierPath((IxtadorBezierPath)shape);
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            WriteShapeEllipticalArc((IxtadorEllipticalArc)shape);
                            break;
                        default:
                            // Subpaths can not contain such shapes, do nothing
                            break;
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeText(IxtadorText text)
        {
            Matrix mat = null;
            try
            {
                mat = new Matrix();
                // The order of the transform matters: scale, then italic shear, then rotate, then
                // place. Shearing after rotating would slant along the wrong axis. The font units
                // are divided by IntegerScale.
                mat.Scale(text.ScaleX / TextNativeMethods.IntegerScale, text.ScaleY / TextNativeMethods.IntegerScale, MatrixOrder.Append);
                mat.Shear((float)Math.Tan(text.ItalicAngle), 0f, MatrixOrder.Append);
                // The angles are stored in radians, but GDI+ Rotate expects degrees.
                mat.Rotate(text.TextAngle * 180 / (float)Math.PI, MatrixOrder.Append);
                mat.Translate(text.Location.X, text.Location.Y, MatrixOrder.Append);

                float xDimension = 0;
                float yDimension = 0;
                // The transformed origin is where the text's local (0, 0) lands. The tool moves
                // there before the glyph data, which starts at that origin.
                TransformPoint(ref xDimension, ref yDimension, mat);
                xDimension = xDimension - _currentPosition.X;
                yDimension = yDimension - _currentPosition.Y;

                Move(xDimension, yDimension);
                // After the move, the position is set to the local origin, because the following
                // data is relative to it. Absolute positions for later shapes come from the
                // running state that DrawLogo leaves.
                _currentPosition.Copy(0, 0);

                FoundNewHatchedTextEventArgs evArgs = new FoundNewHatchedTextEventArgs();
                if (newHatchedTextFound != null)
                {

                    newHatchedTextFound(this, evArgs);
                }
                this.DrawLogo(text.GetLoadedData(), mat);
            }
            finally
            {
                if (mat != null)
                {
                    mat.Dispose();
                }
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeSimpleText(IxtadorSimpleText simpleText)
        {
            IxtadorSimpleText exploded = (IxtadorSimpleText)simpleText.Clone();

            this.ExplodeAndWriteShape(exploded);
        }

        /// <inheritdoc/>
        protected override void WriteShapePathText(IxtadorPathText pathText)
        {
            IxtadorPathText exploded = (IxtadorPathText)pathText.Clone();

            this.ExplodeAndWriteShape(exploded);
        }

        /// <inheritdoc/>
        protected override void WriteShapeSpiral(IxtadorSpiral spiral)
        {
            IxtadorSpiral exploded = (IxtadorSpiral)spiral.Clone();

            this.ExplodeAndWriteShape(exploded);
        }

        /// <inheritdoc/>
        protected override void WriteShapeRectangularArray(IxtadorRectangularArray rectangularArray)
        {
            // Arrays become a list of shapes first, then draws list of shapes
            WriteShapeList(rectangularArray.ExplodedArrayShapes);
        }

        /// <inheritdoc/>
        protected override void WriteShapePolarArray(IxtadorPolarArray polarArray)
        {
            if (polarArray.RotateEachItem)
            {
                // Arrays become a list of shapes first, then draws list of shapes
                IList<IxtadorShape> clonedShapes = ShapeUtil.CreateDeepClone(polarArray.BasicShapeList);
                float numberOfItems = polarArray.NumberOfItems;
                float angleBetweenItems = polarArray.AngleBetweenItems;
                IxtadorPoint center = polarArray.Center;

                // With RotateEachItem, the same clones are written and then turned by the angle
                // between items. Each item is rotated from the one before, so they add up.
                for (int shapeIndex = 0; shapeIndex < numberOfItems; shapeIndex++)
                {
                    WriteShapeList(clonedShapes);

                    ShapeUtil.Rotate(clonedShapes, angleBetweenItems, center);
                }
            }
            else
            {
                // Rotating the BasicShapeList and then move the rotated BasicShapeList with the shapeListBasePoint
                // Arrays become a list of shapes first, then draws list of shapes
                IList<IxtadorShape> basicShapes = ShapeUtil.CreateDeepClone(polarArray.BasicShapeList);

                IxtadorPoint basePoint = polarArray.ShapeListBasePoint.Clone2D();
                IxtadorPoint lastBasePoint = polarArray.ShapeListBasePoint.Clone2D();
                float numberOfItems = polarArray.NumberOfItems;
                float angleBetweenItems = polarArray.AngleBetweenItems;
                IxtadorPoint center = polarArray.Center;

                for (int shapeIndex = 0; shapeIndex < numberOfItems; shapeIndex++)
                {
                    WriteShapeList(basicShapes);

                    basePoint.Rotate(angleBetweenItems, center);

                    // Without rotation, the clones are only moved by the path their base point
                    // takes around the centre, so the items keep their orientation.
                    ShapeUtil.Move(basicShapes, (basePoint.X - lastBasePoint.X), (basePoint.Y - lastBasePoint.Y));

                    lastBasePoint.Copy(basePoint);
                }
            }
        }

        /// <inheritdoc/>
        protected override void WriteShapeLogo(IxtadorLogo logo)
        {
            Matrix mat = null;
            try
            {
                mat = new Matrix();
                // The CBN lower left corner is moved to the origin before scaling. This way width
                // and height scale the extent of the logo's data. A zero width or height keeps
                // that axis at 1 so it does not collapse.
                mat.Translate(-logo.CbnLowerLeftCorner.X, -logo.CbnLowerLeftCorner.Y, MatrixOrder.Append);
                if (logo.Width == 0)
                {
                    mat.Scale(1, logo.Height / (logo.CbnUpperRightCorner.Y - logo.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                }
                else if (logo.Height == 0)
                {
                    mat.Scale(logo.Width / (logo.CbnUpperRightCorner.X - logo.CbnLowerLeftCorner.X), 1, MatrixOrder.Append);
                }
                else
                {
                    mat.Scale(logo.Width / (logo.CbnUpperRightCorner.X - logo.CbnLowerLeftCorner.X), logo.Height / (logo.CbnUpperRightCorner.Y - logo.CbnLowerLeftCorner.Y), MatrixOrder.Append);
                }

                // Mirror if necessary
                if (logo.FlippedHorizontally)
                {
                    // Mirroring in X turns the logo over onto negative X. Translating by the width
                    // brings it back into the same box.
                    mat.Scale(-1, 1, MatrixOrder.Append);
                    mat.Translate(logo.Width, 0, MatrixOrder.Append);
                }

                mat.Shear((float)Math.Tan(logo.ItalicAngle), 0f, MatrixOrder.Append);

                mat.Rotate(logo.LogoAngle * 180 / (float)Math.PI, MatrixOrder.Append);
                mat.Translate(logo.Location.X, logo.Location.Y, MatrixOrder.Append);

                float xDimension = 0;
                float yDimension = 0;
                TransformPoint(ref xDimension, ref yDimension, mat);
                xDimension = xDimension - _currentPosition.X;
                yDimension = yDimension - _currentPosition.Y;

                Move(xDimension, yDimension);
                _currentPosition.Copy(0, 0);
                // The cursor is passed by reference and ends at the logo's last written point.
                DrawLogo(logo.CbnData, mat, _currentPosition);
            }
            finally
            {
                if (mat != null)
                {
                    mat.Dispose();
                }
            }
        }


        /// <inheritdoc/>
        protected override void WriteShapeImage(IxtadorImage image)
        {
            //FRQ_001_026_62953
        }

        /// <inheritdoc/>
        protected override void WriteShapeBarcode(IxtadorBarcode barcode)
        {
            IxtadorBarcode barcodeClone = (IxtadorBarcode)barcode.Clone();
            ExplodeAndWriteShape(barcodeClone);
        }

        /// <inheritdoc/>
        protected override void WriteShapeThreeDFace(Ixtador3DFace threeDFace)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.SecondCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.ThirdCornerPoint.Clone());
            polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());

            this.WriteShapePolyline(polyline);
        }

        #region Cmd writer methods

        private void Move(float xDimension, float yDimension)
        {
            xDimension *= Scale;
            yDimension *= Scale;

            if (_isWritingLimit)
            {
                float xDimNext = xDimension;
                float yDimNext = yDimension;

                // Loop until the remaining distance is zero. Each pass writes one step that is no
                // larger than the set largest step on each axis. The distance is already scaled,
                // so the limits are compared in output units.
                while (xDimNext != 0 || yDimNext != 0)
                {
                    GetXYWhenStepCaped(ref xDimNext, ref yDimNext, ref xDimension, ref yDimension);

                    MoveInternal(xDimension, yDimension);

                    xDimension = xDimNext;
                    yDimension = yDimNext;

                }
            }
            else
            {
                MoveInternal(xDimension, yDimension);
            }
        }

        #region Move min point

        private void MoveInternal(float xDimension, float yDimension)
        {
            // Subtract the rounding error carried from the previous step so the rounded relative
            // steps add up to the true distance. Example: at accuracy 3, a step of 0.0007137
            // rounds to 0.001 and leaves 0.0002863, which is taken off the next step.
            float xDimAct = xDimension - _rest;
            float yDimAct = yDimension - _offY;

            float xDimRound = (float)Math.Round(xDimAct, WritingAccuracy);
            float yDimRound = (float)Math.Round(yDimAct, WritingAccuracy);

            // A step is written only when one axis reaches the smallest step. Smaller steps write
            // nothing, but their rounding difference is still carried below, so the distance is
            // made up on a later step.
            if (System.Math.Pow(xDimRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDimRound, 2) >= SquaredSmallestStep)
            {
                MoveEvent(xDimRound, yDimRound);
            }

            // The carried value is rounded minus wanted, so the next step subtracts it. The error
            // never builds up, even when a step is too small to be written.
            _rest = xDimRound - xDimAct;
            _offY = yDimRound - yDimAct;

            // The position moves by the unrounded step converted back to drawing units, so it
            // follows the true geometry and not the written output.
            UpdatePosition(xDimension / Scale, yDimension / Scale);
        }

        #endregion

        #region Command Writer Drawings

        /// <summary>
        /// The function gets a draw double value and draws a "line" on the CBN.
        /// </summary>
        private void Draw(float xDimension, float yDimension)
        {
            xDimension *= Scale;
            yDimension *= Scale;

            if (this._isWritingLimit)
            {
                float xDimNext = xDimension;
                float yDimNext = yDimension;

                // The position is updated after every partial step, so a long line cut into pieces
                // ends at the same place as an uncut one.
                while (xDimNext != 0 || yDimNext != 0)
                {
                    GetXYWhenStepCaped(ref xDimNext, ref yDimNext, ref xDimension, ref yDimension);

                    DrawInternal(xDimension, yDimension);

                    UpdatePosition(xDimension / Scale, yDimension / Scale);

                    xDimension = xDimNext;
                    yDimension = yDimNext;
                }
            }
            else
            {
                DrawInternal(xDimension, yDimension);

                UpdatePosition(xDimension / Scale, yDimension / Scale);
            }

        }

        /// <summary>
        /// This function writes the x and y dimension to the cmd file.
        /// </summary>
        /// <param name="xDimension">x Dimension which should be written to the Cmd file</param>
        /// <param name="yDimension">Y Dimension which should be written to the Cmd file</param>
        private void DrawInternal(float xDimension, float yDimension)
        {
            // Same rounding and carry scheme as MoveInternal. The carried values are shared by
            // moves, draws, dots and arcs, so all of them must keep this order: subtract, round,
            // write, store the difference.
            float xDimAct = xDimension - _rest;
            float yDimAct = yDimension - _offY;

            float xDimRound = (float)Math.Round(xDimAct, WritingAccuracy);
            float yDimRound = (float)Math.Round(yDimAct, WritingAccuracy);

            if (System.Math.Pow(xDimRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDimRound, 2) >= SquaredSmallestStep)
            {
                // Write coordinates
                DrawEvent(xDimRound, yDimRound);
            }

            // DrawInternal does not update the position. Its callers do that after each call.
            _rest = xDimRound - xDimAct;
            _offY = yDimRound - yDimAct;
        }

        #endregion

        #region Writing Commands

        private void WriteFileHeader()
        {
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentStart);
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentInfo);
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentInfoSoft + Application.ProductName);
            DateTime date = DateTime.Now;
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentInfoActivity + date.ToString());

#pragma warning disable IDE1007 // Use 'var' instead of explicit type
            IxtadorRectangle boundingBox = this.DocumentOfShapes.DocumentBoundingBox;
#pragma warning restore IDE1007 // Use 'var' instead of explicit type

            if (boundingBox != null)
            {
                // These numbers are joined with the current culture's number format, unlike the
                // step values.
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingUr + boundingBox.UpperRightPoint.X + ResourceStrings.CmdWriterCommentBoundingGiver + boundingBox.UpperRightPoint.Y + ResourceStrings.CmdWriterCommentBoundingEnd);
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingLl + boundingBox.LowerLeftPoint.X + ResourceStrings.CmdWriterCommentBoundingGiver + boundingBox.LowerLeftPoint.Y + ResourceStrings.CmdWriterCommentBoundingEnd);
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingUrAdvZ + (boundingBox.UpperRightPoint.X * Scale) + ResourceStrings.CmdWriterCommentBoundingGiver + (boundingBox.UpperRightPoint.Y * Scale) + ResourceStrings.CmdWriterCommentBoundingEnd);
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingLlAdvZ + (boundingBox.LowerLeftPoint.X * Scale) + ResourceStrings.CmdWriterCommentBoundingGiver + (boundingBox.LowerLeftPoint.Y * Scale) + ResourceStrings.CmdWriterCommentBoundingEnd);
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingHeight + (boundingBox.Height * Scale));
                _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentBoundingWidth + (boundingBox.Width * Scale));
            }
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentUnit + this.DocumentOfShapes.Units.UnitName);
            _commandWriter.WriteLine(ResourceStrings.CmdWriterCommentStart);
            _commandWriter.WriteLine(string.Empty);
        }

        private void InsertCustomCommands()
        {
            foreach (string commandLine in this._customCommands)
            {
                _commandWriter.WriteLine(commandLine);
            }

            this._customCommands.Clear();
        }

        /// <summary>
        /// The function limits a distance to a step that the plotter is able to write.
        /// The step to write is put into xDimension and yDimension, and the remaining distance into xDimNext and yDimNext.
        /// If there is no more distance to move after the step, xDimNext and yDimNext get the value 0.
        /// </summary>
        /// <param name="xDimNext">X distance still to go; receives the remaining X distance</param>
        /// <param name="yDimNext">Y distance still to go; receives the remaining Y distance</param>
        /// <param name="xDimension">Receives the X dimension of the step to write</param>
        /// <param name="yDimension">Receives the Y dimension of the step to write</param>
        private void GetXYWhenStepCaped(ref float xDimNext, ref float yDimNext, ref float xDimension, ref float yDimension)
        {
            // The step is cut along the axis that is over its limit by the larger ratio, so the
            // other axis stays within its own limit. The step keeps the direction of the full
            // distance: the other axis is scaled by the same ratio.
            if (Math.Abs(xDimNext) > this._largestWritingStepXDirection && Math.Abs(xDimNext) * this._largestWritingStepYDirection >= Math.Abs(yDimNext) * this._largestWritingStepXDirection)
            {
                xDimension = this._largestWritingStepXDirection;
                
                //Remark: Keep '-' of xDimNext
                if (xDimNext < 0)
                {
                    xDimension *= -1;
                }

                // Example with an X limit of 10: a remaining (25, 5) gives a step of (10, 2) and
                // leaves (15, 3). xDimNext is not zero in this branch, so the division is defined.
                yDimension = (xDimension / xDimNext) * yDimNext;

                xDimNext = xDimNext - xDimension;
                yDimNext = yDimNext - yDimension;
            }
            else if (Math.Abs(yDimNext) > this._largestWritingStepYDirection)
            {
                yDimension = this._largestWritingStepYDirection;

                //Remark: Keep '-' of yDimNext
                if (yDimNext < 0)
                {
                    yDimension *= -1;
                }

                // xDimension keeps the direction of the full distance by using the Y ratio.
                // yDimNext is not zero in this branch.
                xDimension = (yDimension / yDimNext) * xDimNext;

                yDimNext = yDimNext - yDimension;
                xDimNext = xDimNext - xDimension;
            }
            else
            {
                // The rest fits in one step. The caller's xDimension and yDimension still hold it
                // and are written as the final step. The zeros end the caller's loop.
                xDimNext = 0;
                yDimNext = 0;
            }
        }

        /// <summary>
        /// Update the current drawing position
        /// </summary>
        /// <param name="xDimension">X dimension to add to the current position</param>
        /// <param name="yDimension">Y dimension to add to the current position</param>
        private void UpdatePosition(float xDimension, float yDimension)
        {
            _currentPosition.X += xDimension;
            _currentPosition.Y += yDimension;
        }

        private void InjectDotCoordinatesEvent(float xDimRound, float yDimRound)
        {
            _commandWriter.WriteLine(ResourceStrings.CmdWriterDisDot,
               xDimRound.ToString(_cultureFormatString, CultureInfo.InvariantCulture),
               yDimRound.ToString(_cultureFormatString, CultureInfo.InvariantCulture));
        }

        private void MoveEvent(float xDimRound, float yDimRound)
        {
            // Moves and draws format with the current culture, but dots and arcs use the invariant
            // culture. The decimal separator can differ between command types.
            _commandWriter.WriteLine(ResourceStrings.CmdWriterDisMove,
                xDimRound.ToString(_cultureFormatString, CultureInfo.CurrentCulture),
                yDimRound.ToString(_cultureFormatString, CultureInfo.CurrentCulture));
        }

        private void DrawEvent(float xDimRound, float yDimRound)
        {
            _commandWriter.WriteLine(ResourceStrings.CmdWriterDisLine,
                 xDimRound.ToString(_cultureFormatString, CultureInfo.CurrentCulture),
                 yDimRound.ToString(_cultureFormatString, CultureInfo.CurrentCulture));
        }

        private void DrawArcEvent(float xDimStart, float yDimStart, float xDimEnd, float yDimEnd)
        {
            _commandWriter.WriteLine(ResourceStrings.CmdWriterDisArc,
                xDimStart.ToString(_cultureFormatString, CultureInfo.InvariantCulture),
                yDimStart.ToString(_cultureFormatString, CultureInfo.InvariantCulture),
                xDimEnd.ToString(_cultureFormatString, CultureInfo.InvariantCulture),
                yDimEnd.ToString(_cultureFormatString, CultureInfo.InvariantCulture));
        }

        #endregion

        #endregion

        #region Logo

        /// <summary>
        /// This method draws loaded CBN data relative to the current position.
        /// </summary>
        /// <param name="logoData">The CBN data to draw.</param>
        private void DrawLogo(float[] logoData)
        {
            // This overload writes the data without a matrix. Each record moves on from the
            // current position: three values for a move, draw or dot, and five for an arc. Unknown
            // codes stop the parse.
            int index = 0;
            while (index < logoData.Length)
            {
                if (logoData[index] == System.Convert.ToInt32(LogoElement.Draw))
                {
                    Draw(logoData[index + 1], logoData[index + 2]);
                    index = index + 3;
                }
                else if (logoData[index] == System.Convert.ToInt32(LogoElement.Move))
                {
                    Move(logoData[index + 1], logoData[index + 2]);
                    index = index + 3;
                }
                else if (logoData[index] == System.Convert.ToInt32(LogoElement.InternalArc))
                {
                    GeneratingDrawingProc(logoData[index + 1], logoData[index + 2], logoData[index + 3], logoData[index + 4]);
                    index = index + 5;
                }
                else if (logoData[index] == System.Convert.ToInt32(LogoElement.InjectDotCoordinates))
                {
                    // The dot values are scaled and rounded with the same carry as moves and draws.
                    float xDotAct = logoData[index + 1] * Scale - _rest;
                    float yDotAct = logoData[index + 2] * Scale - _offY;
                    float xDotRound = (float)Math.Round(xDotAct, WritingAccuracy);
                    float yDotRound = (float)Math.Round(yDotAct, WritingAccuracy);
                    if (System.Math.Pow(xDotRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDotRound, 2) >= SquaredSmallestStep)
                    {
                        InjectDotCoordinatesEvent(xDotRound, yDotRound);
                    }
                    _rest = xDotRound - xDotAct;
                    _offY = yDotRound - yDotAct;
                    UpdatePosition(logoData[index + 1], logoData[index + 2]);
                    index = index + 3;
                }
                else
                {
                    break;
                }
            }
        }

        private static void TransformPoint(ref float x, ref float y, Matrix matrix)
        {
            // This is the GDI+ affine map: x' = m11·x + m21·y + dx and y' = m12·x + m22·y + dy.
            // Example: with a scale of 2 and a translation of (5, 0), the point (1, 1) maps to (7,
            // 2).
            float f1 = matrix.Elements[0];
            float f3 = matrix.Elements[2];
            float f2 = matrix.Elements[1];
            float f4 = matrix.Elements[3];
            float f5 = matrix.Elements[4];
            float f6 = matrix.Elements[5];

            float newX = f1 * x + f3 * y + f5;
            float newY = f2 * x + f4 * y + f6;

            x = newX;
            y = newY;
        }

        /// <summary>
        /// CBN steps are relative. Each one is built into a running absolute point (lastX, lastY),
        /// and both of its ends are transformed. This way shear, rotation and mirroring apply to
        /// the path as a whole, not to each delta.
        /// </summary>
        private void DrawLogo(float[] logoData, Matrix matrix, IxtadorPoint actualCursorPoint)
        {
            float lastX = 0;
            float lastY = 0;
            float endX = 0;
            float endY = 0;
            float xDimension;
            float yDimension;
            float actualX = actualCursorPoint.X;
            float actualY = actualCursorPoint.Y;

            int index = 0;
            // Length − 2 stops before a three-value record could run past the end of the array. A
            // code that is not known ends the parse.
            while (index < logoData.Length - 2)
            {
                if (logoData[index] == System.Convert.ToInt32(LogoElement.Draw))
                {
                    endX = lastX + logoData[index + 1];
                    endY = lastY + logoData[index + 2];

                    actualX = lastX;
                    actualY = lastY;

                    lastX = endX;
                    lastY = endY;

                    TransformPoint(ref actualX, ref actualY, matrix);
                    TransformPoint(ref endX, ref endY, matrix);

                    xDimension = endX - actualX;
                    yDimension = endY - actualY;

                    Draw(xDimension, yDimension);
                    index = index + 3;
                }
                else if (logoData[index] == System.Convert.ToInt32(LogoElement.Move))
                {
                    endX = lastX + logoData[index + 1];
                    endY = lastY + logoData[index + 2];

                    actualX = lastX;
                    actualY = lastY;

                    lastX = endX;
                    lastY = endY;

                    TransformPoint(ref actualX, ref actualY, matrix);
                    TransformPoint(ref endX, ref endY, matrix);

                    xDimension = endX - actualX;
                    yDimension = endY - actualY;

                    Move(xDimension, yDimension);
                    index = index + 3;
                }

                else if (logoData[index] == System.Convert.ToInt32(LogoElement.InternalArc))
                {
                    // The arc is built from the untransformed running point. The matrix is applied
                    // to it while it is exploded.
                    IxtadorEllipticalArc arc = LogoUtil.ArcFromCbn(lastX, lastY, logoData[index + 1], logoData[index + 2], logoData[index + 3], logoData[index + 4]);
                    // endX/endY are handed over through the cursor point while the arc is written,
                    // and read back afterwards. This keeps the point that is stored at the end up
                    // to date.
                    actualCursorPoint.X = endX;
                    actualCursorPoint.Y = endY;

                    IList<IxtadorShape> list = this.LoadInternalArc(arc, matrix);
                    WriteShapeList(list);

                    // The arc record's first two values are its relative end, so the running point
                    // moves on by them.
                    lastX += logoData[index + 1];
                    lastY += logoData[index + 2];

                    endX = actualCursorPoint.X;
                    endY = actualCursorPoint.Y;

                    index = index + 5;
                }
                else
                {
                    break;
                }
            }

            actualCursorPoint.X = endX;
            actualCursorPoint.Y = endY;
        }

        /// <summary>
        /// Same parsing as the float overload, but it works on integer data and keeps the state in
        /// _currentPosition directly.
        /// </summary>
        private void DrawLogo(int[] logoData, Matrix matrix)
        {
            float lastX = 0;
            float lastY = 0;
            float endX = 0;
            float endY = 0;
            float xDimension;
            float yDimension;
            float actualX = _currentPosition.X;
            float actualY = _currentPosition.Y;

            int index = 0;
            while (index < logoData.Length - 2)
            {
                if (logoData[index] == System.Convert.ToInt32(LogoElement.Draw))
                {
                    endX = lastX + logoData[index + 1];
                    endY = lastY + logoData[index + 2];

                    actualX = lastX;
                    actualY = lastY;

                    lastX = endX;
                    lastY = endY;

                    TransformPoint(ref actualX, ref actualY, matrix);
                    TransformPoint(ref endX, ref endY, matrix);

                    xDimension = endX - actualX;
                    yDimension = endY - actualY;

                    Draw(xDimension, yDimension);
                    index = index + 3;
                }
                else if (logoData[index] == System.Convert.ToInt32(LogoElement.Move))
                {
                    endX = lastX + logoData[index + 1];
                    endY = lastY + logoData[index + 2];

                    actualX = lastX;
                    actualY = lastY;

                    lastX = endX;
                    lastY = endY;

                    TransformPoint(ref actualX, ref actualY, matrix);
                    TransformPoint(ref endX, ref endY, matrix);

                    xDimension = endX - actualX;
                    yDimension = endY - actualY;

                    Move(xDimension, yDimension);
                    index = index + 3;
                }

                else if (logoData[index] == System.Convert.ToInt32(LogoElement.InternalArc))
                {
                    IxtadorEllipticalArc arc = LogoUtil.ArcFromCbn(lastX, lastY, logoData[index + 1], logoData[index + 2], logoData[index + 3], logoData[index + 4]);
                    _currentPosition.X = endX;
                    _currentPosition.Y = endY;

                    IList<IxtadorShape> list = this.LoadInternalArc(arc, matrix);
                    WriteShapeList(list);

                    lastX += logoData[index + 1];
                    lastY += logoData[index + 2];

                    endX = _currentPosition.X;
                    endY = _currentPosition.Y;

                    index = index + 5;
                }
                else
                {
                    break;
                }
            }

            _currentPosition.X = endX;
            _currentPosition.Y = endY;
        }

        #endregion

        #region Arcs

        /// <summary>
        /// Explodes an internal arc from the logo.
        /// </summary>
        /// <param name="arc">This is the arc which will be exploded and transformed.</param>
        /// <param name="matrix">This is the matrix teaching us how to transform the point.</param>
        /// <returns>Returns a list of shapes with the exploded arc.</returns>
        private IList<IxtadorShape> LoadInternalArc(IxtadorEllipticalArc arc, Matrix matrix)
        {
            IList<IxtadorShape> returnShapeList = new List<IxtadorShape>();
            // returnShape is not reset inside the loop. Once one piece fits an arc, later pieces
            // with fewer than three points reuse that arc.
            IxtadorShape returnShape = null;
            // The direction is taken from the arc and reversed when the matrix mirrors, so it
            // matches the transformed points.
            bool sweepAnglePositive = (arc.SweepAngle > 0) == (matrix.Elements[0] * matrix.Elements[3] - matrix.Elements[1] * matrix.Elements[2] > 0);

            // The GDI+ matrix elements are in the order m11, m12, m21, m22, dx, dy. They are
            // picked out by index so they can be passed to Transform in its own order.
            float m11 = matrix.Elements[0];
            float m21 = matrix.Elements[2];
            float m12 = matrix.Elements[1];
            float m22 = matrix.Elements[3];
            float m31 = matrix.Elements[4];
            float m32 = matrix.Elements[5];

            List<IxtadorShape> arcShapeList = new List<IxtadorShape>();
            arcShapeList.Add(arc);
            ShapeExplodeResult expRes = ShapeExploder.ExplodeShapes(arc, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);

            for (int countshape = 0; countshape < expRes.ResultShapes.Count; countshape++)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)expRes.ResultShapes[countshape];
                polyline = (IxtadorPolyline)polyline.Transform(m11, m21, m12, m22, m31, m32);

                PolylineSimplifier.SimplifyPolyline(polyline, this.MinSegmentSizeToExplode);

                List<IxtadorPoint> polylinePoints = polyline.Vertices;
                if (polyline.Vertices.Count > 0)
                {
                    // At least three points are needed for a circle fit. CreateCircularArc reads
                    // the first three and the last three vertices.
                    if (polylinePoints.Count >= 3)
                    {
                        returnShape = CreateCircularArc(polylinePoints, sweepAnglePositive);
                    }

                    // If no arc fits, the simplified polyline is written as it is.
                    if (returnShape == null)
                    {
                        returnShape = polyline;
                    }

                    returnShapeList.Add(returnShape);
                }
            }

            return returnShapeList;
        }

        /// <summary>
        /// Finds the coordinates of a point on an internal arc.
        /// </summary>
        /// <param name="radian">This is the parameter needed to find the position of the point.</param>
        /// <param name="radiusX">This is the radius size in the X axis.</param>
        /// <param name="radiusY">This is the radius size in the Y axis.</param>
        /// <param name="axisAngle">This is the axis angle of the arc, in radians.</param>
        /// <param name="center">This is the center of the arc.</param>
        /// <returns>Returns a IxtadorPoint indicating the position of a point on the arc.</returns>
        private static IxtadorPoint FindPointOnInternalArc(float radian, float radiusX, float radiusY, float axisAngle, IxtadorPoint center)
        {
            IxtadorPoint ixtadorPoint = new IxtadorPoint();

            double cosAxis = Math.Cos(axisAngle);
            double sinAxis = Math.Sin(axisAngle);
            double cosParam = Math.Cos(radian);
            double sinParam = Math.Sin(radian);

            // This is the parametric point of an ellipse, rotated by the axis angle around the
            // centre. At radian 0 with no rotation it gives the centre plus (radiusX, 0).
            ixtadorPoint.X = (float)(center.X + radiusX * cosParam * cosAxis - radiusY * sinParam * sinAxis);
            ixtadorPoint.Y = (float)(center.Y + radiusX * cosParam * sinAxis + radiusY * sinParam * cosAxis);

            return ixtadorPoint;
        }

        /// <summary>
        /// Writes an elliptical arc as a sequence of arc segments of at most a quarter turn each.
        /// </summary>
        /// <param name="ellipticalArc">The arc to be written.</param>
        private void LoadEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            // The ellipse radii come from the major length and the minor/major ratio. Example: a
            // major of 10 and a ratio of 0.5 give radii 10 and 5.
            float radiusX = ellipticalArc.MajorLength;
            float radiusY = ellipticalArc.RatioMinorMajor * radiusX;
            float axisAngle = ellipticalArc.AxisAngle;
            float currentAngle = ellipticalArc.StartAngle;
            float remainingSweep = ellipticalArc.SweepAngle;
            // Each arc command spans at most a quarter turn. Example: a sweep of 3π/4 becomes two
            // steps, π/2 and then π/4.
            float quarterTurn = (float)(Math.PI / 2);
            IxtadorPoint center = ellipticalArc.CenterPoint;

            // First move to the start of the arc, then draw
            IxtadorPoint startPoint = FindPointOnInternalArc(currentAngle, radiusX, radiusY, axisAngle, center);
            Move(startPoint.X - _currentPosition.X, startPoint.Y - _currentPosition.Y);

            if (remainingSweep > 0)
            {
                while (remainingSweep > 0)
                {
                    float nextAngle = currentAngle + quarterTurn;
                    // The last piece is clipped to the sweep that is left. Setting the remaining
                    // sweep to zero ends the loop, so small floating point leftovers cannot add an
                    // extra piece.
                    if (nextAngle > currentAngle + remainingSweep)
                    {
                        nextAngle = currentAngle + remainingSweep;
                        remainingSweep = 0;
                    }
                    else
                    {
                        remainingSweep -= quarterTurn;
                    }

                    DrawEllipticalArcSegment(currentAngle, nextAngle, radiusX, radiusY, axisAngle, center);
                    currentAngle = nextAngle;
                }
            }
            else
            {
                // A negative sweep is walked the same way, but clockwise. A zero sweep writes only
                // the move to the start.
                while (remainingSweep < 0)
                {
                    float nextAngle = currentAngle - quarterTurn;
                    if (nextAngle < currentAngle + remainingSweep)
                    {
                        nextAngle = currentAngle + remainingSweep;
                        remainingSweep = 0;
                    }
                    else
                    {
                        remainingSweep += quarterTurn;
                    }

                    DrawEllipticalArcSegment(currentAngle, nextAngle, radiusX, radiusY, axisAngle, center);
                    currentAngle = nextAngle;
                }
            }
        }

        /// <summary>
        /// Draws one segment of an elliptical arc between two angles.
        /// </summary>
        /// <param name="startAngle">Start angle of the segment, in radians.</param>
        /// <param name="endAngle">End angle of the segment, in radians.</param>
        /// <param name="radiusX">Radius of the arc in axis X.</param>
        /// <param name="radiusY">Radius of the arc in axis Y.</param>
        /// <param name="axisAngle">Axis angle of the arc, in radians.</param>
        /// <param name="center">Center point of the arc.</param>
        private void DrawEllipticalArcSegment(float startAngle, float endAngle, float radiusX, float radiusY, float axisAngle, IxtadorPoint center)
        {
            IxtadorPoint segmentStart = FindPointOnInternalArc(startAngle, radiusX, radiusY, axisAngle, center);
            IxtadorPoint segmentEnd = FindPointOnInternalArc(endAngle, radiusX, radiusY, axisAngle, center);

            float xDimension = segmentEnd.X - segmentStart.X;
            float yDimension = segmentEnd.Y - segmentStart.Y;
            float centerOffsetX = center.X - segmentStart.X;
            float centerOffsetY = center.Y - segmentStart.Y;

            // Only the X radius is passed on. DrawInternalArc's fallback builds a circular arc
            // from it.
            DrawInternalArc(xDimension, yDimension, centerOffsetX, centerOffsetY, startAngle, radiusX, center, endAngle);
        }

        /// <summary>
        /// Explodes the arc and steps through the containing elliptical arcs.
        /// </summary>
        /// <param name="ellipticalArc">The arc itself to be executed.</param>
        private void LoadExplodedEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            // Remark: Since the arc is needed many times, it should not be cloned.
            // Instead a transformationmatrix should be created and a transformed
            // shape should be gotten by Shape.GetTransformedShape(...).
            // Ellipse has not to be looked on explicitly, instead the explode
            // procedure should explode the ellipse into a polyline

            // Explode the shape and decorate the objects,
            // if the minimal segment size is higher than zero.
            ShapeExplodeResult result =
                ShapeExploder.ExplodeShapes(ellipticalArc, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
            for (int index = 0; index < result.ResultShapes.Count; index++)
            {
                //All in Circular Arc is drawn as Polylines. No drawing in Arc Mode. See FRQ_001_027_63558
                IxtadorPolyline result_shape_vertices = (IxtadorPolyline)result.ResultShapes[index];

                // Remark: Attention for future, circles with point count > 720 can earn problems!
                PolylineSimplifier.SimplifyPolyline(result_shape_vertices, this.MinSegmentSizeToExplode);
                WriteShapePolyline(result_shape_vertices);
            }
        }

        /// <summary>
        /// Returns the center of the circle through the 3 points.
        /// </summary>
        /// <param name="pointA">First point of arc</param>
        /// <param name="pointB">Second point of arc</param>
        /// <param name="pointC">Third point of arc</param>
        /// <returns>Returns the center point</returns>
        private static IxtadorPoint CalculateArcCenter(IxtadorPoint pointA, IxtadorPoint pointB, IxtadorPoint pointC)
        {
            IxtadorPoint centerPoint = new IxtadorPoint();
            // Calculate the half from the distances.
            double absHalfAB = (pointA.X + pointB.X) / 2d;
            double ordHalfAB = (pointA.Y + pointB.Y) / 2d;
            double absHalfCB = (pointC.X + pointB.X) / 2d;
            double ordHalfCB = (pointC.Y + pointB.Y) / 2d;

            // Vertical chords give an infinite slope, so the cases where A and B, or C and B,
            // share an X are handled separately. Three collinear points, or two equal slopes,
            // still divide by zero and give an infinite or NaN centre.
            if (pointA.X != pointB.X)
            {
                if (pointC.X != pointB.X)
                {
                    //  AB slope
                    double slopeAB = (double)(pointB.Y - pointA.Y) / (double)(pointB.X - pointA.X);
                    //  AC slope
                    double slopeAC = (double)(pointC.Y - pointB.Y) / (double)(pointC.X - pointB.X);
                    //  Abscissa of the central point
                    double absCenter = ordHalfAB + absHalfAB / slopeAB;
                    //  Ordinate of the central point
                    double ordCenter = ordHalfCB + absHalfCB / slopeAC;
                    centerPoint.X = (float)((ordCenter - absCenter) * slopeAB * slopeAC / (slopeAB - slopeAC));
                    centerPoint.Y = (float)((absCenter * slopeAB - ordCenter * slopeAC) / (slopeAB - slopeAC));
                }
                else
                {
                    //  AB slope
                    double slopeAB = (double)(pointB.Y - pointA.Y) / (double)(pointB.X - pointA.X);
                    //  Abscissa of the central point
                    double absCenter = ordHalfAB + absHalfAB / slopeAB;
                    centerPoint.X = pointB.X;
                    centerPoint.Y = (float)(-absHalfCB / slopeAB + absCenter);
                }
            }
            else
            {
                //  AC slope
                double slopeAC = (double)(pointB.Y - pointC.Y) / (double)(pointB.X - pointC.X);
                //  Ordinate of center point
                double ordCenter = ordHalfCB + absHalfCB / slopeAC;
                centerPoint.X = pointB.X;
                centerPoint.Y = (float)(-absHalfAB / slopeAC + ordCenter);
            }

            return centerPoint;
        }

        /// <summary>
        /// Creates a circular arc shape with the given points.
        /// </summary>
        /// <param name="polylinePoints">Points of the exploded arc.</param>
        /// <param name="sweepAnglePositive">Determines if the arc runs with a positive sweep angle.</param>
        /// <returns>Returns a circular arc shape, or null if the points do not form one.</returns>
        private static IxtadorEllipticalArc CreateCircularArc(List<IxtadorPoint> polylinePoints, bool sweepAnglePositive)
        {

            IxtadorPoint pointA = polylinePoints[0];
            IxtadorPoint pointB = polylinePoints[1];
            IxtadorPoint pointC = polylinePoints[2];
            // The centre is worked out from the first three points and from the last three points.
            // If both agree, the polyline is taken to be a single circular arc.
            IxtadorPoint pointD = polylinePoints[polylinePoints.Count - 3];
            IxtadorPoint pointE = polylinePoints[polylinePoints.Count - 2];
            IxtadorPoint pointF = polylinePoints[polylinePoints.Count - 1];

            IxtadorEllipticalArc circularArc = null;

            IxtadorPoint centerPoint = CalculateArcCenter(pointA, pointB, pointC);

            float radius = centerPoint.DistanceTo(pointA);

            IxtadorPoint centerPointEnd = CalculateArcCenter(pointD, pointE, pointF);

            // Create the arc if start and end of the points share the same center
            if (MathUtil.FloatEq(centerPoint.DistanceTo(centerPointEnd), 0f, radius * 0.0001f))
            {
                IxtadorPoint arcCenter = new IxtadorPoint(centerPoint.X, centerPoint.Y);
                float startAngle = (float)Math.Atan2((pointA.Y - arcCenter.Y) / radius, (pointA.X - arcCenter.X) / radius);

                float endAngle = (float)Math.Atan2((pointF.Y - arcCenter.Y) / radius, (pointF.X - arcCenter.X) / radius);
                // The end angle is normalised into (start, start + 2π] for a positive sweep, or
                // [start − 2π, start) for a negative one, so the sweep direction follows the
                // original arc. The first loop of each pair only brings the angle below or above
                // the start so the second loop can settle it.
                if (sweepAnglePositive)
                {
                    while (endAngle > startAngle)
                    {
                        endAngle -= (float)(2 * Math.PI);
                    }
                    while (endAngle < startAngle)
                    {
                        endAngle += (float)(2 * Math.PI);
                    }
                }
                else
                {
                    while (endAngle < startAngle)
                    {
                        endAngle += (float)(2 * Math.PI);
                    }
                    while (endAngle > startAngle)
                    {
                        endAngle -= (float)(2 * Math.PI);
                    }
                }

                circularArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                circularArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                circularArc.MajorLength = radius;
                circularArc.RatioMinorMajor = 1;
                circularArc.CenterPoint = arcCenter;
                circularArc.StartAngle = startAngle;
                circularArc.SweepAngle = endAngle - startAngle;
                circularArc.AxisAngle = 0;
            }
            return circularArc;
        }

        /// <summary>
        /// Draws a segment of an arc. If the writing limit is exceeded, the segment is exploded instead.
        /// </summary>
        /// <param name="xDimension">X distance from the start to the end of the segment.</param>
        /// <param name="yDimension">Y distance from the start to the end of the segment.</param>
        /// <param name="centerOffsetX">X distance from the start of the segment to the center.</param>
        /// <param name="centerOffsetY">Y distance from the start of the segment to the center.</param>
        /// <param name="startAngle">Start angle of the segment, in radians.</param>
        /// <param name="radius">Radius of the arc.</param>
        /// <param name="center">Center point of the arc.</param>
        /// <param name="endAngle">End angle of the segment, in radians.</param>
        private void DrawInternalArc(float xDimension, float yDimension, float centerOffsetX, float centerOffsetY, float startAngle, float radius, IxtadorPoint center, float endAngle)
        {
            if (this._isWritingLimit)
            {
                float stepX = Math.Abs(xDimension * Scale);
                float stepY = Math.Abs(yDimension * Scale);
                float offsetX = Math.Abs(centerOffsetX * Scale);
                float offsetY = Math.Abs(centerOffsetY * Scale);

                // An arc is cut into polyline steps when its chord or its centre offset is too
                // large for one step on either axis. This is needed because arc steps cannot be
                // split like straight steps.
                if (stepX > this._largestWritingStepXDirection || stepY > this._largestWritingStepYDirection || 
                    offsetX > this._largestWritingStepXDirection || offsetY > this._largestWritingStepYDirection)
                {
                    //Explode internal Arc

                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                    // The arc built here is given no ratio or axis angle. It is written as a
                    // polyline through LoadExplodedEllipticalArc.
                    arc.StartAngle = startAngle;
                    arc.MajorLength = radius;
                    arc.CenterPoint = center;
                    arc.SweepAngle = endAngle - startAngle;

                    this.LoadExplodedEllipticalArc(arc);


                    return;
                }
            }

            GeneratingDrawingProc(xDimension, yDimension, centerOffsetX, centerOffsetY);
        }

        private void GeneratingDrawingProc(float centerX, float centerY, float radiusX, float radiusY)
        {
            // The arc data are scaled and take off the same carried values as the line steps. The
            // "start" pair is the chord from the arc start to its end. The "end" pair is the
            // offset from the start to the centre.
            float xDimStart = centerX * Scale - _rest;
            float yDimStart = centerY * Scale - _offY;
            float xDimEnd = radiusX * Scale - _rest;
            float yDimEnd = radiusY * Scale - _offY;

            float xDimStartRound = (float)Math.Round(xDimStart, WritingAccuracy);
            float yDimStartRound = (float)Math.Round(yDimStart, WritingAccuracy);
            float xDimEndRound = (float)Math.Round(xDimEnd, WritingAccuracy);
            float yDimEndRound = (float)Math.Round(yDimEnd, WritingAccuracy);

            if (System.Math.Pow(xDimStartRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDimStartRound, 2) >=
                SquaredSmallestStep || System.Math.Pow(xDimEndRound, 2) >= SquaredSmallestStep || System.Math.Pow(yDimEndRound, 2) >= SquaredSmallestStep)
            {
                // Write coordinates 
                DrawArcEvent(xDimStartRound, yDimStartRound, xDimEndRound, yDimEndRound);
            }

            // Only the chord pair carries a rounding difference forward, because only the chord
            // moves the tool. The centre offset is rounded on its own.
            _rest = xDimStartRound - xDimStart;
            _offY = yDimStartRound - yDimStart;

            // The position moves by the unscaled chord, which is the end of the arc.
            UpdatePosition(centerX, centerY);
        }

        #endregion

        #region Bezier

        /// <summary>
        /// Determines how many points will be created for the parameter in the Bezier arc.
        /// </summary>
        /// <param name="pointA">Start point of the Bezier arc.</param>
        /// <param name="pointB">First control point of the Bezier arc.</param>
        /// <param name="pointC">Second control point of the Bezier arc.</param>
        /// <param name="pointD">End point of the Bezier arc.</param>
        /// <param name="points">List in which the points generated will be added.</param>
        private static void AddPointsFromBezier(IxtadorPoint pointA, IxtadorPoint pointB, IxtadorPoint pointC, IxtadorPoint pointD, List<IxtadorPoint> points)
        {
            // Creating the bezier as a list to call the CalculateStepSize
            List<IxtadorPoint> zList = new List<IxtadorPoint>();
            zList.Add(pointA.Clone());
            zList.Add(pointB.Clone());
            zList.Add(pointC.Clone());
            zList.Add(pointD.Clone());

            float paramStep = CalculateStepSize(zList);

            float tmp_x;
            float tmp_y;
            IxtadorPoint actual = new IxtadorPoint();

            // Add first point
            points.Add(pointA.Clone());

            float t;
            // The float steps may not land exactly on 1. The end point is added on its own below,
            // so it is always the last point, even if that repeats a point.
            for (t = 0; t < 1; t += paramStep)
            {
                // Calculate a point on the curve
                tmp_x = (1 - t) * (1 - t) * (1 - t) * pointA.X + 3 * t * (1 - t) * (1 - t) * pointB.X + 3 * t * t * (1 - t) * pointC.X + t * t * t * pointD.X;
                tmp_y = (1 - t) * (1 - t) * (1 - t) * pointA.Y + 3 * t * (1 - t) * (1 - t) * pointB.Y + 3 * t * t * (1 - t) * pointC.Y + t * t * t * pointD.Y;

                actual.X = tmp_x;
                actual.Y = tmp_y;

                points.Add(actual.Clone());
            }

            // Add last point
            t = 1.0f;
            tmp_x = (1 - t) * (1 - t) * (1 - t) * pointA.X + 3 * t * (1 - t) * (1 - t) * pointB.X + 3 * t * t * (1 - t) * pointC.X + t * t * t * pointD.X;
            tmp_y = (1 - t) * (1 - t) * (1 - t) * pointA.Y + 3 * t * (1 - t) * (1 - t) * pointB.Y + 3 * t * t * (1 - t) * pointC.Y + t * t * t * pointD.Y;

            actual.X = tmp_x;
            actual.Y = tmp_y;

            points.Add(actual.Clone());
        }

        /// <summary>
        /// Calculates the param (from 0 to 1) for more points in the Bezier arc.
        /// </summary>
        /// <param name="controlPoints">Points which belong to the Bezier arc.</param>
        private static float CalculateStepSize(List<IxtadorPoint> controlPoints)
        {
            float step = 0.01f;

            if (controlPoints.Count >= 4)
            {
                float distPointAToD = controlPoints[0].DistanceTo(controlPoints[3]);

                float distancePoints = distPointAToD;
                float distPointAToB = controlPoints[0].DistanceTo(controlPoints[1]);
                float distPointDToC = controlPoints[3].DistanceTo(controlPoints[2]);

                if (distPointDToC > distPointAToB)
                {
                    distPointAToB = distPointDToC;
                }

                // The ratio compares the chord to the longer control arm. Long arms, which mean
                // strong curves, give a small ratio. A zero-length arm gives infinity, which
                // counts as over 5.
                float rand = distPointAToD / distPointAToB;

                float magicNumber3 = 5;
                // Chords over 100000 drawing units use a fixed fine step. Chords between 10000 and
                // 100000 use a step that shrinks with length. Example: a chord of 25000 with a
                // ratio over 5 gives a step of 25/25000 = 0.001.
                if (distancePoints > 100 * 1000)
                {
                    if (rand > 5)
                    {
                        step = 0.001f;
                    }
                    else if (rand > 1)
                    {
                        step = 0.0025f;
                    }
                    else
                    {
                        step = 0.005f;
                    }
                }
                else
                {
                    if (distancePoints > 10 * 1000)
                    {
                        if (rand > 5)
                        {
                            step = (float)(1.0 / ((distancePoints) / (5 * magicNumber3)));
                        }
                        else if (rand > 1)
                        {
                            step = (float)(1.0 / ((distancePoints) / (10 * magicNumber3)));
                        }
                        else
                        {
                            step = (float)(1.0 / ((distancePoints) / (25 * magicNumber3)));
                        }
                    }
                    else
                    {
                        if (rand > 5)
                        {
                            step = 0.0025f;
                        }
                        else if (rand > 1)
                        {
                            step = 0.005f;
                        }
                        else
                        {
                            step = 0.01f;
                        }
                    }
                }
            }

            // The step is kept at 0.001 or more, so one segment gives at most about 1000 points.
            if (step < 0.001f)
            {
                step = 0.001f;
            }

            return step;
        }

        #endregion


        #region Explode shape

        /// <summary>
        /// Explodes a shape with settings depending on the minimal segment size to explode.
        /// </summary>
        /// <param name="shape">The shape to explode.</param>
        private void ExplodeAndWriteShape(IxtadorShape shape)
        {
            // With a minimum segment size of zero, nothing is written for these shapes.
            if (MinSegmentSizeToExplode != 0)
            {
                ShapeExplodeResult result =
                    ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, this.MinSegmentSizeToExplode);
                foreach (IxtadorShape resultingShape in result.ResultShapes)
                {
                    WriteShape(resultingShape);
                }
            }
        }

        #endregion

        
    }
}
