using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System.Drawing;
using System.Linq.Expressions;
using System.IO;
using ImageMagick;
using Ixtador.Conversion.Files.EventArguments;
using System.Threading;
using System.Globalization;
using Ixtador.Conversion.Files;
using App.Fonts;

namespace Ixtador.Conversion.Files.Writers
{
    /// <summary>
    /// Base class for all file writer classes.
    /// Derived classes will be used for writing shapes to external file.
    /// </summary>
    public abstract class FileWriter : IShapeWritingLibrary, IDisposable
    {
        #region Fields

        private ShapeDocument m_DocumentOfShapes;
        private Stream m_WritingStream;
        private IShapeWritingLibrary m_ShapeWritingLibraryInstance;

        private float m_Scale;
        private float m_MinSegmentSizeToExplode;
        private WriterSetting m_WriterSettingInstance;
        private double m_SquaredSmallestStep;
        private int m_WritingAccuracy;
        private IxtadorShapeFlags m_NotWritableShapeFlag;
        private IxtadorLayerFlags m_NotWritableLayerFlag;

        private CustomCommandsInsertingEventArgs m_CustomCommandsInsertingInstance;
        private LayerWiseCustomCommandsInsertingEventArgs m_LayerWiseCustomCommandsInsertingInstance;
        private ShapeWiseCustomCommandsInsertingEventArgs m_ShapeWiseCustomCommandsInsertingInstance;

        /// <summary>
        /// DoWriting sets this to true when a run completes without cancellation. It is set to
        /// false on cancellation and in the IOException handlers of the Write overloads. The Write
        /// overloads return it, and for WriteAsync it is written from the worker thread.
        /// </summary>
        private bool m_bFileWritingSuccess;
        private FileWriterAsyncContext m_FileWriterContext;
        #endregion

        #region Event fields

        private EventHandler<CustomShapeWritingEventArgs> m_CustomShapeWriting;
        private EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> m_OnBeforeShapeWriting;
        private EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> m_OnAfterShapeWriting;
        private EventHandler<WriterSettingRequestingEventArgs> m_WriterSettingRequesting;

        private EventHandler<CustomCommandsInsertingEventArgs> m_OnBeforeShapesWriting;
        private EventHandler<LayerWiseCustomCommandsInsertingEventArgs> m_OnBeforeLayerWriting;
        private EventHandler<LayerWiseCustomCommandsInsertingEventArgs> m_OnAfterLayerWritten;
        private EventHandler<CustomCommandsInsertingEventArgs> m_OnAfterShapesWritten;

        private bool m_bDisposed;
        #endregion

        #region Abstract methods

        /// <summary>
        /// Initialize file writing operation.
        /// If there are pre-writing statements to generate a file header, write them in here.
        /// </summary>
        /// <returns></returns>
        protected abstract bool Initialize();

        /// <summary>
        /// Write a line shape to the current writing stream.
        /// </summary>
        /// <param name="line"></param>
        protected abstract void WriteShapeLine(IxtadorLine line);

        /// <summary>
        /// Write a polyline shape to the current writing stream.
        /// </summary>
        /// <param name="polyline"></param>
        protected abstract void WriteShapePolyline(IxtadorPolyline polyline);

        /// <summary>
        /// Write a elliptical arc shape to the current writing stream.
        /// </summary>
        /// <param name="ellipticalArc"></param>
        protected abstract void WriteShapeEllipticalArc(IxtadorEllipticalArc ellipticalArc);

        /// <summary>
        /// Write a ellipse shape to the current writing stream.
        /// </summary>
        /// <param name="ellipse"></param>
        protected abstract void WriteShapeEllipse(IxtadorEllipticalArc ellipse);

        /// <summary>
        /// Write a circular arc shape to the current writing stream.
        /// </summary>
        /// <param name="circularArc"></param>
        protected abstract void WriteShapeCircularArc(IxtadorEllipticalArc circularArc);

        /// <summary>
        /// Write a circle shape to the current writing stream.
        /// </summary>
        /// <param name="circle"></param>
        protected abstract void WriteShapeCircle(IxtadorEllipticalArc circle);

        /// <summary>
        /// Write a text shape to the current writing stream.
        /// </summary>
        /// <param name="text"></param>
        protected abstract void WriteShapeText(IxtadorText text);

        /// <summary>
        /// Write a bezier path shape to the current writing stream.
        /// </summary>
        /// <param name="bezierPath"></param>
        protected abstract void WriteShapeBezierPath(IxtadorBezierPath bezierPath);

        /// <summary>
        /// Write a dot shape to the current writing stream.
        /// </summary>
        /// <param name="dot"></param>
        protected abstract void WriteShapeDot(IxtadorDot dot);

        /// <summary>
        /// Write a group of shapes to the current writing stream.
        /// </summary>
        /// <param name="group"></param>
        protected abstract void WriteShapeGroup(IxtadorGroup group);

        /// <summary>
        /// Write a path shape to the current writing stream.
        /// </summary>
        /// <param name="path"></param>
        protected abstract void WriteShapePath(IxtadorPath path);

        /// <summary>
        /// Write a hatch shape to the current writing stream.
        /// </summary>
        /// <param name="hatch"></param>
        protected abstract void WriteShapeHatch(IxtadorHatch hatch);

        /// <summary>
        /// Write a polar array shape to the current writing stream.
        /// </summary>
        /// <param name="polarArray"></param>
        protected abstract void WriteShapePolarArray(IxtadorPolarArray polarArray);

        /// <summary>
        /// Write a rectangular array shape to the current writing stream.
        /// </summary>
        /// <param name="rectangularArray"></param>
        protected abstract void WriteShapeRectangularArray(IxtadorRectangularArray rectangularArray);

        /// <summary>
        /// Write a logo shape to the current writing stream.
        /// </summary>
        /// <param name="logo"></param>
        protected abstract void WriteShapeLogo(IxtadorLogo logo);

        /// <summary>
        /// Write an image shape to the current writing stream.
        /// </summary>
        /// <param name="image"></param>
        protected abstract void WriteShapeImage(IxtadorImage image);


        /// <summary>
        /// Write a barcode shape to the current writing stream.
        /// </summary>
        /// <param name="barcode"></param>
        protected abstract void WriteShapeBarcode(IxtadorBarcode barcode);

        /// <summary>
        /// Write a spiral shape to the current writing stream.
        /// </summary>
        /// <param name="spiral"></param>
        protected abstract void WriteShapeSpiral(IxtadorSpiral spiral);

        /// <summary>
        /// Write a simple text shape to the current writing stream.
        /// </summary>
        /// <param name="simpleText"></param>
        protected abstract void WriteShapeSimpleText(IxtadorSimpleText simpleText);

        /// <summary>
        /// Write a path text shape to the current writing stream.
        /// </summary>
        /// <param name="pathText"></param>
        protected abstract void WriteShapePathText(IxtadorPathText pathText);

        /// <summary>
        /// Write a 3D face shape to the current writing stream.
        /// </summary>
        /// <param name="threeDFace"></param>
        protected abstract void WriteShapeThreeDFace(Ixtador3DFace threeDFace);

        #endregion

        #region Constructor

        /// <summary>
        /// Construct a new writer object.
        /// </summary>
        protected FileWriter()
		{
            // The writer is its own shape writing library. WriteShape dispatches through this
            // reference to the explicit IShapeWritingLibrary members, which forward to the
            // abstract WriteShape* methods. The shape and layer filters start at None, so
            // everything is written until Init reads the writer setting.
            m_ShapeWritingLibraryInstance = this;
            m_NotWritableShapeFlag = IxtadorShapeFlags.None;
            m_NotWritableLayerFlag = IxtadorLayerFlags.None;
            // This is the fallback until Init can derive the value from the document's bounding
            // box.
            m_MinSegmentSizeToExplode = 0.001f;
        }

        #endregion

        #region Events

        /// <summary>
        /// This event is called back when a library in the writer does not support the writing of a shape.
        /// </summary>
        public event EventHandler<CustomShapeWritingEventArgs> CustomShapeWriting
        {
            add
            {
                EventHandler<CustomShapeWritingEventArgs> newShapeWriting;
                EventHandler<CustomShapeWritingEventArgs> previousShapeWriting;
                EventHandler<CustomShapeWritingEventArgs> oldShapeWriting = m_CustomShapeWriting;
                do
                {
                    previousShapeWriting = oldShapeWriting;
                    newShapeWriting = previousShapeWriting;
                    newShapeWriting += value;
                    // Lock-free add. Delegates are immutable, so a new combined delegate is built
                    // from the value read and stored only if the field still holds that value. If
                    // another thread changed the field in between, CompareExchange returns the
                    // newer delegate and the loop retries with it. Every event accessor in this
                    // region uses the same pattern.
                    oldShapeWriting = System.Threading.Interlocked.CompareExchange(ref m_CustomShapeWriting, newShapeWriting, previousShapeWriting);
                }
                while (oldShapeWriting != previousShapeWriting);
            }

            remove
            {
                EventHandler<CustomShapeWritingEventArgs> newShapeWriting;
                EventHandler<CustomShapeWritingEventArgs> previousShapeWriting;
                EventHandler<CustomShapeWritingEventArgs> oldShapeWriting = m_CustomShapeWriting;
                do
                {
                    previousShapeWriting = oldShapeWriting;
                    newShapeWriting = previousShapeWriting;
                    newShapeWriting -= value;
                    oldShapeWriting = System.Threading.Interlocked.CompareExchange(ref m_CustomShapeWriting, newShapeWriting, previousShapeWriting);
                }
                while (oldShapeWriting != previousShapeWriting);
            }
        }

        /// <summary>
        /// This event is called back immediately before a shape is written.
        /// </summary>
        public event EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> OnBeforeShapeWriting
        {
            add
            {
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeShapeWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeShapeWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeShapeWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeShapeWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// This event is called back immediately after a shape is written.
        /// </summary>
        public event EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> OnAfterShapeWriting
        {
            add
            {
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnAfterShapeWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterShapeWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<ShapeWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnAfterShapeWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterShapeWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// This event is called back just before every shape is written.
        /// The class model that notifies the client of the writer setting should be reference back at the request.
        /// </summary>
        public event EventHandler<WriterSettingRequestingEventArgs> WriterSettingRequesting
        {
            add
            {
                EventHandler<WriterSettingRequestingEventArgs> newRequest;
                EventHandler<WriterSettingRequestingEventArgs> previousRequest;
                EventHandler<WriterSettingRequestingEventArgs> oldRequest = m_WriterSettingRequesting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_WriterSettingRequesting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<WriterSettingRequestingEventArgs> newRequest;
                EventHandler<WriterSettingRequestingEventArgs> previousRequest;
                EventHandler<WriterSettingRequestingEventArgs> oldRequest = m_WriterSettingRequesting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_WriterSettingRequesting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// This event is called back immediately before all shapes are written.
        /// </summary>
        public event EventHandler<CustomCommandsInsertingEventArgs> OnBeforeShapesWriting
        {
            add
            {
                EventHandler<CustomCommandsInsertingEventArgs> newRequest;
                EventHandler<CustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<CustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeShapesWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeShapesWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<CustomCommandsInsertingEventArgs> newRequest;
                EventHandler<CustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<CustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeShapesWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeShapesWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// A callback event that occurs immediately before all shapes on Layer are written.
        /// </summary>
        public event EventHandler<LayerWiseCustomCommandsInsertingEventArgs> OnBeforeLayerWriting
        {
            add
            {
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeLayerWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeLayerWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnBeforeLayerWriting;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnBeforeLayerWriting, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// A callback event that occurs immediately after all shapes on Layer are written.
        /// </summary>
        public event EventHandler<LayerWiseCustomCommandsInsertingEventArgs> OnAfterLayerWritten
        {
            add
            {
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnAfterLayerWritten;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterLayerWritten, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> newRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<LayerWiseCustomCommandsInsertingEventArgs> oldRequest = m_OnAfterLayerWritten;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterLayerWritten, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        /// <summary>
        /// This event is called immediately after all shapes are written.
        /// </summary>
        public event EventHandler<CustomCommandsInsertingEventArgs> OnAfterShapesWritten
        {
            add
            {
                EventHandler<CustomCommandsInsertingEventArgs> newRequest;
                EventHandler<CustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<CustomCommandsInsertingEventArgs> oldRequest = m_OnAfterShapesWritten;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest += value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterShapesWritten, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }

            remove
            {
                EventHandler<CustomCommandsInsertingEventArgs> newRequest;
                EventHandler<CustomCommandsInsertingEventArgs> previousRequest;
                EventHandler<CustomCommandsInsertingEventArgs> oldRequest = m_OnAfterShapesWritten;
                do
                {
                    previousRequest = oldRequest;
                    newRequest = previousRequest;
                    newRequest -= value;
                    oldRequest = System.Threading.Interlocked.CompareExchange(ref m_OnAfterShapesWritten, newRequest, previousRequest);
                }
                while (oldRequest != previousRequest);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the shape document of currently writing.
        /// </summary>
        protected ShapeDocument DocumentOfShapes
        {
            get { return m_DocumentOfShapes; }
        }

        /// <summary>
        /// Returns the currently writing stream.
        /// Write operation in writing shapes must be perform on the stream returned by this property.
        /// </summary>
        protected Stream WritingStream
        {
            get { return m_WritingStream; }
        }

        /// <summary>
        /// Returns the scale which are applied to writing shapes.
        /// </summary>
        protected float Scale
        {
            get { return m_Scale; }
        }

        /// <summary>
        /// Returns the minimum segment size to explode a special shape.
        /// [0] Due to the character of the exporting file format, 
        ///     it is difficult to export particular parametric curves and text, etc. to the file, so we need to explode it into a polyline shape.
        ///     In exploding the shape, a baseline is needed to determine how much to explode.
        ///     
        /// [1] This baseline is set according to the ratio to the diagonal length of the drawing.
        /// </summary>
        protected float MinSegmentSizeToExplode
        {
            // This starts at 0.001. Init recomputes it as 0.1% of the drawing's diagonal before
            // any shape is written.
            get { return m_MinSegmentSizeToExplode; }
        }

        /// <summary>
        /// Specifications set according to the WriterSettingRequesting event on the currently working writer.
        /// By using this, it is possible to distinguish operations performed according to the type of shape to write.
        /// </summary>
        protected WriterSetting WriterSettingInstance
        {
            // WriterSettingRequesting is raised only when this has been set before writing starts.
            // Init does not write a replaced setting back into this property.
            get { return m_WriterSettingInstance; }
            set { m_WriterSettingInstance = value; }
        }

        /// <summary>
        /// Returns the criteria for an accuracy value in the graphic display processing system to be used in the writing process.
        /// </summary>
        protected double SquaredSmallestStep
        {
            // This is the square of 10^-WritingAccuracy, set by Init.
            get { return m_SquaredSmallestStep; }
        }

        /// <summary>
        /// Returns the writing accuracy that represents the accuracy to use in the drawing procedure.
        /// </summary>
        protected int WritingAccuracy
        {
            get { return m_WritingAccuracy; }
        }

        /// <summary>
        /// Returns a instance of QuerycustomCommadsInserting that is providing a generic Writer event which consists jobs before starting writing as well as jobs after ending writing.
        /// </summary>
        protected CustomCommandsInsertingEventArgs CustomCommandsInsertingInstance
        {
            // The events before and after all shapes fire only when this is set.
            get { return m_CustomCommandsInsertingInstance; }
            set { m_CustomCommandsInsertingInstance = value; }
        }

        /// <summary>
        /// Returns a instance of Writer events that are per layer writing.
        /// </summary>
        protected LayerWiseCustomCommandsInsertingEventArgs LayerWiseCustomCommandsInsertingInstance
        {
            get { return m_LayerWiseCustomCommandsInsertingInstance; }
            set { m_LayerWiseCustomCommandsInsertingInstance = value; }
        }

        /// <summary>
        /// Returns a instance of Writer events that are per shape writing.
        /// </summary>
        protected ShapeWiseCustomCommandsInsertingEventArgs ShapeWiseCustomCommandsInsertingInstance
        {
            get { return m_ShapeWiseCustomCommandsInsertingInstance; }
            set { m_ShapeWiseCustomCommandsInsertingInstance = value; }
        }

        /// <summary>
        /// Provide additional information provided when export work using asynchronous operation.
        /// </summary>
        protected FileWriterAsyncContext FileWriterContext
        {
            // Whenever this is non-null, DoWriting and the shape and layer loops read cancellation
            // from it and report the result to it.
            get { return m_FileWriterContext; }
            set { m_FileWriterContext = value; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream.
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeDocument">A shape document with shapes to be exported.</param>
        /// <param name="filePath">A output file path.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Returns true if writing images are successful, otherwise false.</returns>
        /// <exception cref="FileWritingException">
        /// Throws Exception when an internal procedure is in error.
        /// </exception>
        public bool Write(ShapeDocument shapeDocument, string filePath, float scale)
        {
            m_FileWriterContext = null;
            // Scale, document and stream are held in fields for the whole run. One writer instance
            // should therefore run one write at a time.
            m_Scale = scale;
            m_DocumentOfShapes = shapeDocument;
            if (!string.IsNullOrEmpty(filePath))
            {
                // FileMode.Create creates the file, or truncates it if it exists. This overload
                // has no catch, so an IOException from opening the file or from DoWriting can
                // reach the caller. With a null or empty path nothing is written and the flag is
                // returned as it stands.
                m_WritingStream = new FileStream(filePath, FileMode.Create);
                DoWriting();
            }
            return m_bFileWritingSuccess;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream.
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeList">A shape list with shapes to be exported.</param>
        /// <param name="filePath">A output file path.</param>
        /// <param name="unit">Designates the unit used to describe the shape used in the output file.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Returns true if writing images are successful, otherwise false.</returns>
        /// <exception cref="FileWritingException">
        /// Throws Exception when an internal procedure is in error.
        /// </exception>
        public bool Write(IEnumerable<IxtadorShape> shapeList, string filePath, Unit unit, float scale)
        {
            m_FileWriterContext = null;
            m_Scale = scale;
            CreateShapeDocument(shapeList, unit);
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    // In this overload an IOException from opening or writing the file becomes a
                    // false result. Other exceptions still propagate.
                    m_WritingStream = new FileStream(filePath, FileMode.Create);
                    DoWriting();
                }
                catch (IOException){
                    m_bFileWritingSuccess = false;
                }
            }
            return m_bFileWritingSuccess;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream.
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeDocument">A shape document with shapes to be exported.</param>
        /// <param name="stream">A output file stream.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Returns true if writing images are successful, otherwise false.</returns>
        /// <exception cref="FileWritingException">
        /// Throws Exception when an internal procedure is in error.
        /// </exception>
        public bool Write(ShapeDocument shapeDocument, Stream stream, float scale)
        {
            m_FileWriterContext = null;
            m_Scale = scale;
            m_DocumentOfShapes = shapeDocument;
            if (stream != null)
            {
                // The caller's stream becomes the writing stream. DoWriting closes it after a
                // successful run, and Dispose disposes it.
                m_WritingStream = stream;
                DoWriting();
            }
            return m_bFileWritingSuccess;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream.
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeList">A shape list with shapes to be exported.</param>
        /// <param name="stream">A output file stream.</param>
        /// <param name="unit">Designates the unit used to describe the shape used in the output file.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Returns true if writing images are successful, otherwise false.</returns>
        /// <exception cref="FileWritingException">
        /// Throws Exception when an internal procedure is in error.
        /// </exception>
        public bool Write(IEnumerable<IxtadorShape> shapeList, Stream stream, Unit unit, float scale)
        {
            m_FileWriterContext = null;
            m_Scale = scale;
            CreateShapeDocument(shapeList, unit);
            if (stream != null)
            {
                m_WritingStream = stream;
                DoWriting();
            }
            return m_bFileWritingSuccess;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream by using asynchronous operation
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeList">A shape list with shapes to be exported.</param>
        /// <param name="filePath">A output file path.</param>
        /// <param name="unit">Designates the unit used to describe the shape used in the output file.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Object that provides the ability to monitor progress of asynchronous operations.</returns>
        public FileWriterAsyncContext WriteAsync(IEnumerable<IxtadorShape> shapeList, string filePath, Unit unit, float scale)
        {
            // The context is created before the document and stream are set up. DoWriting and the
            // shape loops read it for cancellation and report the result through it.
            m_FileWriterContext = new FileWriterAsyncContext();
            m_FileWriterContext.IsBusy = true;
            CreateShapeDocument(shapeList, unit);
            m_Scale = scale;
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    m_WritingStream = new FileStream(filePath, FileMode.Create);
                    // DoWriting runs on a new dedicated thread. Thread defaults to a foreground
                    // thread, so the process stays alive until writing ends. Cancellation and the
                    // result pass only through the returned context. The file is opened on the
                    // calling thread, so an IOException from opening it is caught below and the
                    // thread is never started.
                    Thread createSimpleStringThread = new Thread(new ThreadStart(DoWriting));
                    createSimpleStringThread.Start();
                }
                catch (IOException ex)
                {
                    m_bFileWritingSuccess = false;
                    m_FileWriterContext.Error = ex;
                    m_FileWriterContext.FileWritingSuccess = false;
                    m_FileWriterContext.OnDoWorkingFinished(new EventArgs());
                }
            }
            return m_FileWriterContext;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream by using asynchronous operation
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeList">A shape list with shapes to be exported.</param>
        /// <param name="stream">A output file stream.</param>
        /// <param name="unit">Designates the unit used to describe the shape used in the output file.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Object that provides the ability to monitor progress of asynchronous operations.</returns>
        public FileWriterAsyncContext WriteAsync(IEnumerable<IxtadorShape> shapeList, Stream stream, Unit unit, float scale)
        {
            m_Scale = scale;
            CreateShapeDocument(shapeList, unit);
            m_FileWriterContext = new FileWriterAsyncContext();
            m_FileWriterContext.IsBusy = true;
            if (stream != null)
            {
                try
                {
                    m_WritingStream = stream;

                    Thread createSimpleStringThread = new Thread(new ThreadStart(DoWriting));
                    createSimpleStringThread.Start();
                }
                catch (IOException)
                {
                    m_bFileWritingSuccess = false;
                }
            }
            return m_FileWriterContext;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream by using asynchronous operation
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeDocument">A shape document with shapes to be exported.</param>
        /// <param name="filePath">A output file path.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Object that provides the ability to monitor progress of asynchronous operations.</returns>
        public FileWriterAsyncContext WriteAsync(ShapeDocument shapeDocument, string filePath, float scale)
        {
            m_Scale = scale;
            m_DocumentOfShapes = shapeDocument;
            m_FileWriterContext = new FileWriterAsyncContext();
            m_FileWriterContext.IsBusy = true;
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    m_WritingStream = new FileStream(filePath, FileMode.Create);

                    Thread createSimpleStringThread = new Thread(new ThreadStart(DoWriting));
                    createSimpleStringThread.Start();
                }
                catch (IOException ex)
                {
                    m_bFileWritingSuccess = false;
                    m_FileWriterContext.Error = ex;
                    m_FileWriterContext.FileWritingSuccess = false;
                    m_FileWriterContext.OnDoWorkingFinished(new EventArgs());
                }
            }
            return m_FileWriterContext;
        }

        /// <summary>
        /// Write shapes to an existing stream or to the newly created stream by using asynchronous operation
        /// When the new stream is created, the process is completed.
        /// </summary>
        /// <param name="shapeDocument">A shape document with shapes to be exported.</param>
        /// <param name="stream">A output file stream.</param>
        /// <param name="scale">Writing scale to apply</param>
        /// <returns>Object that provides the ability to monitor progress of asynchronous operations.</returns>
        public FileWriterAsyncContext WriteAsync(ShapeDocument shapeDocument, Stream stream, float scale)
        {
            m_Scale = scale;
            m_DocumentOfShapes = shapeDocument;
            m_FileWriterContext = new FileWriterAsyncContext();
            m_FileWriterContext.IsBusy = true;
            if (stream != null)
            {
                try
                {
                    m_WritingStream = stream;

                    Thread createSimpleStringThread = new Thread(new ThreadStart(DoWriting));
                    createSimpleStringThread.Start();
                }
                catch (IOException)
                {
                    m_bFileWritingSuccess = false;
                }
            }
            return m_FileWriterContext;
        }
        #endregion

        #region Writing procedure

        /// <summary>
        /// Iterate through shapes in the shape list and call the WriteShape function.
        /// During the iteration, call BeforeWritingShape and AfterWrittenShape as appropriate.
        /// </summary>
        /// <param name="shapeList"></param>
        protected void WriteShapeList(IEnumerable<IxtadorShape> shapeList)
        {
            IEnumerator<IxtadorShape> enumerator = shapeList.GetEnumerator();

            while (enumerator.MoveNext())
            {
                // Cancellation is checked before each shape, so it takes effect between shapes,
                // never in the middle of one. Setting the flag to false here keeps DoWriting from
                // reporting success.
                if (m_FileWriterContext != null)
                {
                    if (m_FileWriterContext.IsCanceled)
                    {
                        m_bFileWritingSuccess = false;
                        break;
                    }
                }

                IxtadorShape shape = enumerator.Current;
                // A shape is skipped when it shares any bit with the not-writable shape flags.
                // With the flags at None (0), as set in the constructor, nothing is skipped.
                // Skipped shapes raise no events and call no hooks.
                if ((shape.ShapeFlag & m_NotWritableShapeFlag) == 0)
                {
                    // The shape-wise events fire only when both a handler and
                    // ShapeWiseCustomCommandsInsertingInstance are present. The same args object
                    // is reused for every shape and its Shape is overwritten each time, so a
                    // handler should not keep it for later.
                    if (m_ShapeWiseCustomCommandsInsertingInstance != null
                        && m_OnBeforeShapeWriting != null)
                    {
                        m_ShapeWiseCustomCommandsInsertingInstance.Shape = shape;
                        m_OnBeforeShapeWriting(this, m_ShapeWiseCustomCommandsInsertingInstance);
                    }

                    // For each shape the order is: before-event, OnBeforeWritingShape, the write,
                    // after-event, OnAfterWrittenShape.
                    OnBeforeWritingShape();
                    WriteShape(shape);

                    if (m_ShapeWiseCustomCommandsInsertingInstance != null
                        && m_OnAfterShapeWriting != null)
                    {
                        m_ShapeWiseCustomCommandsInsertingInstance.Shape = shape;
                        m_OnAfterShapeWriting(this, m_ShapeWiseCustomCommandsInsertingInstance);
                    }

                    OnAfterWrittenShape();
                }
            }
        }

        /// <summary>
        /// For each shape type, call the corresponding function of the shape writing library
        /// that the current writer includes.
        /// </summary>
        /// <param name="shape"></param>
        protected void WriteShape(IxtadorShape shape)
        {
            // CustomShapeWriting handlers get the first chance at every shape. They receive the
            // writer's own library so they can delegate part of the work to it. Setting
            // WritingCustomShapeHandled skips the built-in dispatch below entirely.
            CustomShapeWritingEventArgs queryArgList = new CustomShapeWritingEventArgs();

            queryArgList.CustomShape = shape;
            queryArgList.ShapeWritingLibrary = m_ShapeWritingLibraryInstance;

            if (m_CustomShapeWriting != null)
            {
                m_CustomShapeWriting(this, queryArgList);
            }

            if (!queryArgList.WritingCustomShapeHandled)
            {
                // Each case casts to the class that matches ShapeType. A shape whose ShapeType
                // disagrees with its runtime class fails with InvalidCastException. A type with no
                // case here, and not taken by a CustomShapeWriting handler, throws
                // FileWritingException.
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Dot:
                        m_ShapeWritingLibraryInstance.WriteDot((IxtadorDot)shape);
                        break;
                    case IxtadorShapeType.Line:
                        m_ShapeWritingLibraryInstance.WriteLine((IxtadorLine)shape);
                        break;
                    case IxtadorShapeType.Polyline:
                        m_ShapeWritingLibraryInstance.WritePolyline((IxtadorPolyline)shape);
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        WriteEllipticalArcShapeType((IxtadorEllipticalArc)shape);
                        break;
                    case IxtadorShapeType.BezierPath:
                        m_ShapeWritingLibraryInstance.WriteBezierPath((IxtadorBezierPath)shape);
                        break;
                    case IxtadorShapeType.Group:
                        m_ShapeWritingLibraryInstance.WriteGroup((IxtadorGroup)shape);
                        break;
                    case IxtadorShapeType.Hatch:
                        m_ShapeWritingLibraryInstance.WriteHatch((IxtadorHatch)shape);
                        break;
                    case IxtadorShapeType.Text:
                        m_ShapeWritingLibraryInstance.WriteText((IxtadorText)shape);
                        break;
                    case IxtadorShapeType.RectangularArray:
                        m_ShapeWritingLibraryInstance.WriteRectangularArray((IxtadorRectangularArray)shape);
                        break;
                    case IxtadorShapeType.PolarArray:
                        m_ShapeWritingLibraryInstance.WritePolarArray((IxtadorPolarArray)shape);
                        break;
                    case IxtadorShapeType.Path:
                        m_ShapeWritingLibraryInstance.WritePath((IxtadorPath)shape);
                        break;
                    case IxtadorShapeType.Logo:
                        m_ShapeWritingLibraryInstance.WriteLogo((IxtadorLogo)shape);
                        break;
                    case IxtadorShapeType.Image:
                        m_ShapeWritingLibraryInstance.WriteImage((IxtadorImage)shape);
                        break;
                    case IxtadorShapeType.Barcode:
                        m_ShapeWritingLibraryInstance.WriteBarcode((IxtadorBarcode)shape);
                        break;
                    case IxtadorShapeType.PathText:
                        m_ShapeWritingLibraryInstance.WritePathText((IxtadorPathText)shape);
                        break;
                    case IxtadorShapeType.SimpleText:
                        m_ShapeWritingLibraryInstance.WriteSimpleText((IxtadorSimpleText)shape);
                        break;
                    case IxtadorShapeType.Spiral:
                        m_ShapeWritingLibraryInstance.WriteSpiral((IxtadorSpiral)shape);
                        break;
                    case IxtadorShapeType.ThreeDFace:
                        m_ShapeWritingLibraryInstance.WriteThreeDFace((Ixtador3DFace)shape);
                        break;
                    default:
                        throw new FileWritingException(ErrorMessages.E_userArray);
                }
            }
        }

        /// <summary>
        /// This function export the shapes using the export settings specified in external reference class.
        /// </summary>
        /// <param name="shapeDocument"></param>
        /// <returns></returns>
		protected bool ExportArray(Ixtador.Framework.Shapes.ShapeDocument shapeDocument)
		{
			bool bRet = false;
            CultureInfo stCurrentCulture = CultureInfo.CurrentCulture;

			try
			{
                // Unlike DoWriting, this path does not call Initialize, does not raise
                // OnBeforeShapesWriting or OnAfterShapesWritten, does not touch the success flag
                // and leaves the stream open. It writes into whatever WritingStream is already
                // set, under the same culture switch as DoWriting.
                CultureInfo stVBCulture = new CultureInfo(IxtadorConstants.VB_6_CULTURE_NAME);
                System.Threading.Thread.CurrentThread.CurrentCulture = stVBCulture;

                m_DocumentOfShapes = shapeDocument;
				Init();
                OnBeforeWritingShapes();
                WriteShapes();
                OnAfterWrittenShapes();

                bRet = true;
            }
			catch (IOException)
			{
                // On an I/O failure the stream is closed and cleared before the exception is
                // rethrown, so the caller gets the exception and the writer holds no stream
                // afterwards.
                if (m_WritingStream != null)
                {
                    m_WritingStream.Close();
                    m_WritingStream = null;
                }
                throw;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = stCurrentCulture;
            }
			return bRet;
		}

        /// <summary>
        /// The writing process starts here, and does a series of steps to write.
        /// [1] Perform a pre-writing initial setup.
        /// [2] For each layer, iterate through any shapes in the shape list and write each shape.
        /// </summary>
        private void DoWriting()
        {
            CultureInfo stCurrentCulture = CultureInfo.CurrentCulture;
			try
			{
                // For the whole run the thread culture is the one named by
                // IxtadorConstants.VB_6_CULTURE_NAME. Culture-dependent number and text formatting
                // in the derived writers therefore follows that culture, not the caller's. The
                // caller's culture is restored at the end on every path. When started through
                // WriteAsync, only the worker thread's culture changes.
                CultureInfo stVBCulture = new CultureInfo(IxtadorConstants.VB_6_CULTURE_NAME);
                System.Threading.Thread.CurrentThread.CurrentCulture = stVBCulture;

                // Initialize runs before Init. While a derived class writes its header, the shape
                // and layer filters, MinSegmentSizeToExplode and SquaredSmallestStep still hold
                // the constructor's values or those left by the previous run.
                Initialize();
                Init();

                // The events around the whole run fire only when CustomCommandsInsertingInstance
                // is set. Both receive the same args object, so anything a handler stores there
                // before writing is still there afterwards. Each event runs before the matching
                // virtual hook.
                if (m_CustomCommandsInsertingInstance != null)
                {
                    if (m_OnBeforeShapesWriting != null)
                    {
                        m_OnBeforeShapesWriting(this, m_CustomCommandsInsertingInstance);
                    }
                }

                OnBeforeWritingShapes();
                WriteShapes();

                if (m_CustomCommandsInsertingInstance != null)
                {
                    if (m_OnAfterShapesWritten != null)
                    {
                        m_OnAfterShapesWritten(this, m_CustomCommandsInsertingInstance);
                    }
                }

                OnAfterWrittenShapes();
                // With a context, a run cancelled at any point before this check is not marked
                // successful. Without a context, reaching this line counts as success.
                if (m_FileWriterContext != null)
                {
                    if (!m_FileWriterContext.IsCanceled)
                    {
                        m_bFileWritingSuccess = true;
                    }
                }
                else
                {
                    m_bFileWritingSuccess = true;
                }

                // The stream is closed even when the caller passed it in. A stream handed to a
                // Write or WriteAsync overload cannot be written to after a successful run.
                if (m_WritingStream != null)
                {
                    m_WritingStream.Close();
                }

                System.Threading.Thread.CurrentThread.CurrentCulture = stCurrentCulture;
            }
			catch (IOException ex)
			{
                // On an I/O failure the stream is closed and dropped. With a context, the
                // exception is stored in its Error and the method goes on to report completion.
                // Without one, it is rethrown to the synchronous caller.
                if (m_WritingStream != null)
                {
                    m_WritingStream.Close();
                    m_WritingStream = null;
                }

                m_bFileWritingSuccess = false;
                if (m_FileWriterContext != null)
                {
                    m_FileWriterContext.Error = ex;
                }
                else
                {
			        // A bare throw keeps the original stack trace of the IOException.
			        throw;
                }
            }
            catch (Exception ex)
            {
                if (m_FileWriterContext == null)
                {
                    throw;
                }
                m_bFileWritingSuccess = false;
                m_FileWriterContext.Error = ex;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = stCurrentCulture;
            }

            // This is reached both after normal completion and after a caught exception.
            // OnDoWorkingFinished is raised on the thread that ran DoWriting, which for WriteAsync
            // is the worker thread, so handlers cannot assume they run on the caller's thread.
            // FileWritingSuccess carries the flag exactly as it stands at this point.
            if (m_FileWriterContext != null)
            {
                m_FileWriterContext.FileWritingSuccess = m_bFileWritingSuccess;
                m_FileWriterContext.OnDoWorkingFinished(new EventArgs());
            }
		}

        /// <summary>
        /// Decision procedure before calling the DrawShape module of a shape library where processed.
        /// Splits the arc into an ellipse or an circularArc, a circle, and calls the corresponding module.
        /// <paramref name="ellipticalArc"/>
        /// </summary>
        /// <param name="ellipticalArc"></param>
        private void WriteEllipticalArcShapeType(IxtadorEllipticalArc ellipticalArc)
        {
            // Math.PI * 2 narrowed to float is 6.2831855f. The sweep angles below are compared
            // with this narrowed value, not with Math.PI * 2 itself.
            float m2PI = (float)(Math.PI * 2);
            // Each test here is an exact equality, and the checks run in a fixed order. A shape is
            // written as a full circle only when all four hold: the manipulator is CircleR, the
            // axis angle is exactly 0, the minor/major ratio is exactly 1 and the sweep equals
            // m2PI. A shape with the same geometry but a sweep that differs in the last digit
            // falls through to the ellipse test at the end.
            if (ellipticalArc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle))
            {
                if (ellipticalArc.AxisAngle == 0)
                {
                    if (ellipticalArc.RatioMinorMajor == 1)
                    {
                        if (ellipticalArc.SweepAngle == m2PI)
                        {
                            m_ShapeWritingLibraryInstance.WriteCircle(ellipticalArc);
                            return;
                        }
                    }
                }
            }

            // Only the CircularArc manipulator reaches WriteCircularArc, and the sweep is not
            // tested here. A CircularArc shape with a full 2π sweep is therefore still written as
            // a circular arc. A CircleR shape that failed the tests above never comes here; it
            // ends as an ellipse or an elliptical arc.
            if (ellipticalArc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc))
            {
                if (ellipticalArc.AxisAngle == 0)
                {
                    if (ellipticalArc.RatioMinorMajor == 1)
                    {
                        m_ShapeWritingLibraryInstance.WriteCircularArc(ellipticalArc);
                        return;
                    }
                }
            }

            // Everything left over is split only by sweep, whatever its ratio or axis angle. A
            // sweep equal to m2PI becomes an ellipse, and any other sweep becomes an elliptical
            // arc.
            if (ellipticalArc.SweepAngle == m2PI)
            {
                m_ShapeWritingLibraryInstance.WriteEllipse(ellipticalArc);
            }
            else
            {
                m_ShapeWritingLibraryInstance.WriteEllipticalArc(ellipticalArc);
            }
        }

        /// <summary>
        /// Complete initialization for shape writing.
        /// m_WriterSettingInstance is obtained from the WriterSettingRequesting event,
        /// and the variable value to be used in the writing process is adjusted.
        /// </summary>
		private void Init()
		{
            // WriterSettingRequesting is raised once per run from here, not once per shape.
            // Handlers run only when WriterSettingInstance has been assigned, and they receive
            // that object in the args.
            WriterSettingRequestingEventArgs queryArgList = new WriterSettingRequestingEventArgs();

			if (m_WriterSettingInstance != null)
			{
                queryArgList.WriterSettingInstance = m_WriterSettingInstance;

                if (m_WriterSettingRequesting != null)
                {
                    m_WriterSettingRequesting(this, queryArgList);
                }
            }

            // These values come from the args, not from m_WriterSettingInstance. A handler that
            // puts a different setting object into the args changes the filters, explode size and
            // accuracy for this run, while WriterSettingInstance still holds the object the
            // derived class set. When no setting was assigned, no handler runs and the args' own
            // initial WriterSettingInstance is read.
            m_NotWritableShapeFlag = queryArgList.WriterSettingInstance.NotWritableShapeFlag;
            m_NotWritableLayerFlag = queryArgList.WriterSettingInstance.NotWritableLayerFlag;

            // An ActualMarkingHeight of 0 or less makes the explode size follow the document's own
            // size.
            SetMinSegmentSizeToExplode(queryArgList.WriterSettingInstance.ActualMarkingHeight);
            SetSquaredSmallestStep(queryArgList.WriterSettingInstance.WritingAccuracy);
        }

        /// <summary>
        /// Calculates the minimum segment size when exploding from the currently drawn shape document.
        /// When the shape is exploded, the result is fragmented into a polyline of a very small size, but if it is too small,
        /// it can be difficult to distinguish between shapes.
        /// This process is calculating the length of the diagonal line consisting of the height and width of the shape,
        /// which is the outline of the drawing, and if it is a very small polyline segment compared to this, it regenerates the fragments to be easy to distinguish.
        /// </summary>
        /// <param name="markingHeight"></param>
        private void SetMinSegmentSizeToExplode(float markingHeight)
		{
			IxtadorRectangle documentBoundingbox = new IxtadorRectangle();

            // When the document has no bounding box, the value from the constructor (0.001) or
            // from the previous run is kept.
            documentBoundingbox = m_DocumentOfShapes.DocumentBoundingBox;
            if ((documentBoundingbox != null))
			{
				double dWidth;
				double dHorzDiameter;
				double dVertDiameter;
				double dHeight;

                if (markingHeight > 0 && documentBoundingbox.Height > 0)
				{
                    dHeight = markingHeight;
                    // A positive marking height rescales the box to that height while keeping its
                    // aspect ratio. Example: a box 300 wide and 400 high with marking height 40
                    // gives width 300 × 40 / 400 = 30, diagonal √(30² + 40²) = 50, and a segment
                    // size of 0.05. Without a marking height the same box gives √(300² + 400²) =
                    // 500 and 0.5.
                    dWidth = documentBoundingbox.Width * (dHeight / documentBoundingbox.Height);
                }
				else
				{
                    dHeight = documentBoundingbox.Height;
                    dWidth = documentBoundingbox.Width;
                }

                dHorzDiameter = Math.Pow(dWidth, 2);
                dVertDiameter = Math.Pow(dHeight, 2);

                double dTotalHeight = Math.Sqrt(dHorzDiameter + dVertDiameter);

                m_MinSegmentSizeToExplode = (float)(dTotalHeight * 0.001f);
				// A zero diagonal (an empty box) would give 0, so 0.001 is used instead to keep
				// the explode step positive.
				m_MinSegmentSizeToExplode = m_MinSegmentSizeToExplode == 0 ? 0.001f : m_MinSegmentSizeToExplode;
			}
		}

        /// <summary>
        /// Sets the writing accuracy and the minimum criteria at which the shape is exploded.
        /// writingAccuracy refers to the precision used when using parametric/ ellipse, etc. when the shape provider draws same drawings with a particular altitude accurately.
        /// For example, EllipitcalArcDrawer class, which draws ellipse, creates a polyline by the number of decimal places set in writingAccuracy  when creating a contour polyline of parametric arc.
        /// </summary>
        /// <param name="writingAccuracy"></param>
        private void SetSquaredSmallestStep(int writingAccuracy)
        {
            m_WritingAccuracy = writingAccuracy;
            // Example: accuracy 3 gives a step of 10^-3 = 0.001, stored squared as 0.000001.
            // Accuracy 0 gives 1. A negative accuracy such as -1 gives a step of 10, squared 100.
            m_SquaredSmallestStep = (1 / Math.Pow(10, m_WritingAccuracy));
            m_SquaredSmallestStep *= m_SquaredSmallestStep;
        }

        /// <summary>
        /// Sets up the shape document when creating writing with a shape list that does not have a document.
        /// </summary>
        /// <param name="shapeList"></param>
        /// <param name="unit"></param>
        private void CreateShapeDocument(IEnumerable<IxtadorShape> shapeList, Unit unit) 
        {
            m_DocumentOfShapes = new ShapeDocument();
            m_DocumentOfShapes.Units = unit;
            // Every shape in the list goes into the first layer of a fresh document, so this
            // relies on a new ShapeDocument already holding at least one layer. Any document from
            // an earlier run is replaced.
            m_DocumentOfShapes.LayerList[0].AddShapes(shapeList);
        }

        /// <summary>
        /// A virtual function that must be called when the writing in the shape list is about to begin in the layerList where the shape document currently is.
        /// This function can be overridden on the derived class side, and the user performs additional things before shape writing begins.
        /// </summary>
        protected virtual void OnBeforeWritingShapes()
		{ }

        /// <summary>
        /// A virtual function which called before the shape writing.
        /// This function can be overridden on the derived class side, and the user performs additional things before shape writing begins.
        /// </summary>
        protected virtual void OnBeforeWritingShape()
		{ }

        /// <summary>
        /// A virtual function which called after the shape writing.
        /// This function can be overridden on the derived class side, and the user performs additional things after the shape is written.
        /// </summary>
        protected virtual void OnAfterWrittenShape()
		{ }

        /// <summary>
        /// Repeats the iteration of the layers belonging to the shape document and the shapes in that layer.
        /// Calls events that occur before the start of each layer and after the end of the output of each layer, respectively.
        /// </summary>
		protected virtual void WriteShapes()
		{
			if (m_DocumentOfShapes != null)
			{
                IxtadorLayer layer;
                using (IEnumerator<IxtadorLayer> enumerator = m_DocumentOfShapes.LayerList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        layer = enumerator.Current;
                        // Cancellation is also checked per layer. A cancel inside WriteShapeList
                        // ends only that layer's shape loop. The after-layer event and
                        // OnAfterWrittenLayer still run for that layer before this check stops at
                        // the next one.
                        if (m_FileWriterContext != null)
                        {
                            if (m_FileWriterContext.IsCanceled)
                            {
                                m_bFileWritingSuccess = false;
                                break;
                            }
                        }

                        // Empty layers are skipped with no layer events or hooks. Layers that
                        // share any bit with the not-writable layer flags are skipped the same
                        // way.
                        if (layer.ShapeList.Count > 0)
					    {
                            if (((layer.LayerFlag & m_NotWritableLayerFlag) == 0))
                            {
                                // The layer-wise args follow the same reuse rule as the shape-wise
                                // ones: one object, with Layer overwritten for each layer.
                                if (m_LayerWiseCustomCommandsInsertingInstance != null
                                    && m_OnBeforeLayerWriting != null)
                                {
                                    m_LayerWiseCustomCommandsInsertingInstance.Layer = layer;
                                    m_OnBeforeLayerWriting(this, m_LayerWiseCustomCommandsInsertingInstance);
                                }

                                OnBeforeWritingLayer();
                                WriteShapeList(layer.ShapeList);

                                if (m_LayerWiseCustomCommandsInsertingInstance != null
                                    && m_OnAfterLayerWritten != null)
                                {
                                    m_LayerWiseCustomCommandsInsertingInstance.Layer = layer;
                                    m_OnAfterLayerWritten(this, m_LayerWiseCustomCommandsInsertingInstance);
                                }

                                OnAfterWrittenLayer();
                            }
                        }
				    }
                }
			}
			else
			{
                // A null document is reported as FileWritingException. A document whose layers are
                // all empty or filtered out writes no shapes and is not an error.
                throw (new FileWritingException(ErrorMessages.E_NoShapesToWriteMsg));
            }
        }

        /// <summary>
        /// A virtual function that must be called when shape writing is complete in the shape list 
        /// that the layerList belongs to in the shape document currently being drawn.
        /// This function can be overridden on the derived class side, and the user performs additional things before all shape writing end.
        /// </summary>
		protected virtual void OnAfterWrittenShapes()
		{ }

        /// <summary>
        /// A virtual function that must be called when the writing in the shape list is about to begin in the layerList where the shape document currently is.
        /// This function can be overridden on the derived class side, and the user performs additional things before the target layer writing begins.
        /// </summary>
		protected virtual void OnBeforeWritingLayer()
		{ }

        /// <summary>
        /// A virtual function that must be called when shape writing is complete in the shape list 
        /// that the layerList belongs to in the shape document currently being drawn.
        /// This function can be overridden on the derived class side, and the user performs additional things before the target layer shape writing end.
        /// </summary>
		protected virtual void OnAfterWrittenLayer()
		{ }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeLine shape when the shape export library supports the line drawing.
        /// </summary>
        /// <param name="line"></param>
        void IShapeWritingLibrary.WriteLine(IxtadorLine line)
        {
            // These explicit interface members are reachable only through an IShapeWritingLibrary
            // reference, which is why WriteShape calls them via m_ShapeWritingLibraryInstance.
            // Each forwards unchanged to the matching abstract method.
            WriteShapeLine(line);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapePolyLine shape when the shape export library supports the polyline drawing.
        /// </summary>
        /// <param name="polyline"></param>
        void IShapeWritingLibrary.WritePolyline(IxtadorPolyline polyline)
        {
            WriteShapePolyline(polyline);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeEllipticalArc shape when the shape export library supports the ellipticalArc drawing.
        /// </summary>
        /// <param name="ellipticalArc"></param>
        void IShapeWritingLibrary.WriteEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            WriteShapeEllipticalArc(ellipticalArc);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeEllipse shape when the shape export library supports the ellipse drawing.
        /// </summary>
        /// <param name="ellipse"></param>
        void IShapeWritingLibrary.WriteEllipse(IxtadorEllipticalArc ellipse)
        {
            WriteShapeEllipse(ellipse);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeCircularArc shape when the shape export library supports the circularArc drawing.
        /// </summary>
        /// <param name="circularArc"></param>
        void IShapeWritingLibrary.WriteCircularArc(IxtadorEllipticalArc circularArc)
        {
            WriteShapeCircularArc(circularArc);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeCircle shape when the shape export library supports the circle drawing.
        /// </summary>
        /// <param name="circle"></param>
        void IShapeWritingLibrary.WriteCircle(IxtadorEllipticalArc circle)
        {
            WriteShapeCircle(circle);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeText shape when the shape export library supports the text drawing.
        /// </summary>
        /// <param name="text"></param>
        void IShapeWritingLibrary.WriteText(IxtadorText text)
        {
            WriteShapeText(text);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeBezierPath shape when the shape export library supports the bezierPath drawing.
        /// </summary>
        /// <param name="bezierPath"></param>
        void IShapeWritingLibrary.WriteBezierPath(IxtadorBezierPath bezierPath)
        {
            WriteShapeBezierPath(bezierPath);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeDot shape when the shape export library supports the dot drawing.
        /// </summary>
        /// <param name="dot"></param>
        void IShapeWritingLibrary.WriteDot(IxtadorDot dot)
        {
            WriteShapeDot(dot);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeGroup shape when the shape export library supports the group drawing.
        /// </summary>
        /// <param name="group"></param>
        void IShapeWritingLibrary.WriteGroup(IxtadorGroup group)
        {
            WriteShapeGroup(group);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapePath shape when the shape export library supports the path drawing.
        /// </summary>
        /// <param name="path"></param>
        void IShapeWritingLibrary.WritePath(IxtadorPath path)
        {
            WriteShapePath(path);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeHatch shape when the shape export library supports the hatch drawing.
        /// </summary>
        /// <param name="hatch"></param>
        void IShapeWritingLibrary.WriteHatch(IxtadorHatch hatch)
        {
            WriteShapeHatch(hatch);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapePolarArray shape when the shape export library supports the polarArray drawing.
        /// </summary>
        /// <param name="polarArray"></param>
        void IShapeWritingLibrary.WritePolarArray(IxtadorPolarArray polarArray)
        {
            WriteShapePolarArray(polarArray);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeRectangularArray shape when the shape export library supports the rectangularArray drawing.
        /// </summary>
        /// <param name="rectangularArray"></param>
        void IShapeWritingLibrary.WriteRectangularArray(IxtadorRectangularArray rectangularArray)
        {
            WriteShapeRectangularArray(rectangularArray);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeLogo shape when the shape export library supports the logo drawing.
        /// </summary>
        /// <param name="logo"></param>
        void IShapeWritingLibrary.WriteLogo(IxtadorLogo logo)
        {
            WriteShapeLogo(logo);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeImage shape when the shape export library supports the image drawing.
        /// </summary>
        /// <param name="image"></param>
        void IShapeWritingLibrary.WriteImage(IxtadorImage image)
        {
            WriteShapeImage(image);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeBarcode shape when the shape export library supports the barcode drawing.
        /// </summary>
        /// <param name="barcode"></param>
        void IShapeWritingLibrary.WriteBarcode(IxtadorBarcode barcode)
        {
            WriteShapeBarcode(barcode);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapePathText shape when the shape export library supports the pathText drawing.
        /// </summary>
        /// <param name="pathText"></param>
        void IShapeWritingLibrary.WritePathText(IxtadorPathText pathText)
        {
            WriteShapePathText(pathText);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeSimpleText shape when the shape export library supports the simpleText drawing.
        /// </summary>
        /// <param name="simpleText"></param>
        void IShapeWritingLibrary.WriteSimpleText(IxtadorSimpleText simpleText)
        {
            WriteShapeSimpleText(simpleText);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeSpiral shape when the shape export library supports the spiral drawing.
        /// </summary>
        /// <param name="spiral"></param>
        void IShapeWritingLibrary.WriteSpiral(IxtadorSpiral spiral)
        {
            WriteShapeSpiral(spiral);
        }

        /// <summary>
        /// Called by the IShapeWritingLibrary interface to write the ShapeThreeDFace shape when the shape export library supports the threeDFace drawing.
        /// </summary>
        /// <param name="threeDFace"></param>
        void IShapeWritingLibrary.WriteThreeDFace(Ixtador3DFace threeDFace)
        {
            WriteShapeThreeDFace(threeDFace);
        }

        #endregion

        #region IDisposable

        ///<summary>
        ///Implementation of the IDispose interface.
        ///The derived class must obtain the IDispose interface from the IDisposable interface implementation to perform the complete Dispose operation by default.
		///At this point, the content performed by Dispose() is implemented in Dispose(disposing As Boolean).
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            // The stream has been released here, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        ///<summary>
        ///For implementing the IDisposable interface 
        ///The derived class has performed the exception processing that it cannot call Dispose() directly from Finalize, and because of this, the code called by the release worked should be implemented here.
        ///Call Dispose() here and from Finalize so that it can produce the same result from each route.
        ///Specify True as the argument, and the managed object will be released.
        ///
        ///Clear here the member variables and properties where the release of the derived class data is called.
		///If it is goal to clean the variable and add dispose, you can cope with it by overriding Dispose() of the derived class.
        ///</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose(true) disposes the writing stream, including one supplied by the caller.
            // Disposing a stream that DoWriting already closed is allowed for Stream. On the
            // finalizer path (disposing false) the stream is left alone, because it may already
            // have been finalized. Repeat calls do nothing.
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    if (m_WritingStream != null)
                    {
                        m_WritingStream.Dispose();
                    }
                }
            }
            m_bDisposed = true;
        }

        ///<summary>
        ///Finalized here to safely close and release the destructor and resource.
        ///</summary>
        ~FileWriter()
        {
            Dispose(false);
        }

        #endregion
    }
}
