/*
 * Converts a binary mark file into a ShapeDocument. ImportFile checks the extension, and
 * LoadMarkFromBinaryFile then reads a versioned header and a counted list of named entity records
 * into a GlobalLaserProperties instance that groups shapes by layer. Each record name maps to an
 * empty record object that reads its own data from the archive, and groups read a nested counted
 * list of members. Each collected shape is then built into framework shapes such as lines,
 * polylines, elliptical arcs, dots and groups, wrapped in a hatch or rectangular array where the
 * source asks for one, with laser settings attached through the shape's property extender. Digital
 * I/O steps are written before and after the shapes in the document's first layer, and Init resets
 * the per-import state after every load so the same instance can import again.
 */
using Archive = WinMarkProConverter.Archive;
using ScanMaster.ViewModel.WinMarkProConverter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using ScanMaster.Data;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    /// <summary>
    /// Per-import state lives in _GlobalProperties and _Version, which are filled while reading and
    /// reset by Init in the finally block of each load. ImportFile is the instance entry point and
    /// the private members serve its path. CreateHatch, CreateRectangularArray and
    /// GroupedEntityObjectManipulation are internal static builders that use no instance state.
    /// </summary>
    internal class MKHMainClass : BaseMarkEntity,IDisposable
    {
        /// <summary>
        /// Calls Init so that _GlobalProperties holds a fresh instance before the first import,
        /// since the entity readers add to it by ref.
        /// </summary>
        public MKHMainClass()
        {
            Init();
        }

        #region Fields       
        /// <summary>
        /// Record names read from the archive ahead of each entity. CreateIShapeWithoutData
        /// compares them exactly and case-sensitively, so the 2D barcode name must keep its leading
        /// digit and inner space.
        /// </summary>
        public const string GroupedEntity="GroupedEntity" ;
        public  const string TextEntity = "TextEntity" ;
        public  const string PolylineEntity = "PolylineEntity" ;
        public  const string BitmapEntity = "BitmapEntity";
        public  const string VectImpEntity = "VectImpEntity" ;
        public  const string ArcEntity = "ArcEntity" ;
        public  const string BareCodeEntity = "BareCodeEntity" ;
        public  const string BarCode2DEntity = "2D BarCodeEntity";
        public  const string SpotEntity = "SpotEntity" ;
        public  const string SurfacePlaneEntity = "SurfacePlaneEntity"  ;

        /// <summary>
        /// Extender key under which GroupPolylineObject stores a size-based tolerance for a shape.
        /// </summary>
        private const string ShapeTolerancePropertyName = "ShapeTolerance";
        /// <summary>
        /// Extender key under which CreateSMDDot stores the dot duration read from the file.
        /// </summary>
        private const string DotDurationPropertyName = "DotDuration";

        /// <summary>
        /// File version read right after the file header marker. It is passed to
        /// SurfacePlaneEntityRecord, so every header layout reads it before ReadShapeList runs.
        /// </summary>
        private int _Version  ;
        /// <summary>
        /// Base file name without extension. It is used in the unknown-version error message.
        /// </summary>
        private string _fullFileName ;
        /// <summary>
        /// Full path that LoadMarkFromBinaryFile opens. ImportFile sets it before the load starts.
        /// </summary>
        private String _mkhPathName ; 
        /// <summary>
        /// Collects everything read from the file: header settings, unit, layers and their shapes.
        /// Entity readers receive it by ref, and Init replaces it after every load.
        /// </summary>
        private GlobalLaserProperties _GlobalProperties ;
        /// <summary>
        /// Set by Dispose(bool). Nothing else in this class reads it.
        /// </summary>
        private  bool _disposed;
        #endregion

        #region Properties
        /// <summary>
        /// Plain wrapper over _fullFileName. The try block only attaches the instance, or the
        /// instance and new value, to any exception before rethrowing it.
        /// </summary>
        public string FullFileName
        {
            get
            {
                try
                {
                    return _fullFileName;
                }
                catch (Exception ex)
                {
                    ex.Data.Add(ScanMasterExceptionHandler.Data_Key, this );
                    throw;
                }
            }
            set
            {
                try
                {
                    _fullFileName = value;
                }
                catch (Exception ex)
                {
                    ex.Data.Add(ScanMasterExceptionHandler.Data_Key, new object[] { this , value });
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain wrapper over _mkhPathName with the same exception tagging as FullFileName.
        /// </summary>
        public String MKHPathName
        {
            get
            {
                try
                {
                    return _mkhPathName ;
                }
                catch (Exception ex)
                {
                    ex.Data.Add(ScanMasterExceptionHandler.Data_Key, this );
                    throw;
                }
            }
            set
            {
                try
                {
                    _mkhPathName = value ;
                }
                catch (Exception ex)
                {
                    ex.Data.Add(ScanMasterExceptionHandler.Data_Key, new object[] { this, value });
                    throw;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Attaches context objects to an exception under the handler's key only when no entry
        /// exists yet. The innermost catch that sees an exception records its locals, and every
        /// outer catch it passes through leaves that entry in place. The Contains check also keeps
        /// Data.Add from throwing on a duplicate key.
        /// </summary>
        private static void AddExceptionData(Exception ex, params object[] data)
        {
            if (!ex.Data.Contains(ScanMasterExceptionHandler.Data_Key))
            {
                ex.Data.Add(ScanMasterExceptionHandler.Data_Key, data);
            }
        }

        /// <summary>
        /// Returns a document whose single layer is built from the file. If the extension is
        /// rejected, it returns an empty document with no layers. Exceptions from the load
        /// propagate after the path, services and partial document are attached to them.
        /// </summary>
        public ShapeDocument ImportFile(string fileName, LocalServices localServices)
        {
            ShapeDocument shapeDocument = null;
            try
            {
                shapeDocument = new ShapeDocument();
                // Removes the new document's default layer, so the layer created in
                // LoadMarkFromBinaryFile becomes index 0. Every helper that adds shapes or signal
                // steps writes to that index.
                shapeDocument.LayerList.RemoveAt(0);
                // Only the exact suffixes .mkh and .MKH pass, so a name such as part.Mkh is
                // rejected. A rejected file shows a message box and returns the layerless document
                // instead of throwing.
                if (!fileName.EndsWith(".mkh") && !fileName.EndsWith(".MKH"))
                {
                    System.Windows.Forms.MessageBox.Show("The selected file is not a supported mark file.", "Import", System.Windows.Forms.MessageBoxButtons.OK);
                    return shapeDocument;
                }

                // For jobs/logo.mkh the base name is logo, and the full path is kept separately
                // because it is the one that gets opened.
                FullFileName = Path.GetFileNameWithoutExtension(fileName);
                MKHPathName = fileName;
                this.LoadMarkFromBinaryFile(shapeDocument, localServices);
                return shapeDocument;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, fileName, localServices, shapeDocument);
                throw;
            }
        }

        /// <summary>
        /// Reads the whole file into _GlobalProperties, then converts the shapes of every layer
        /// into the document's first layer. The inner finally block closes the stream and calls
        /// Init whether the read succeeds or fails, and Init clears both _GlobalProperties and the
        /// signal strings. The outer try only adds the locals, including how far the read got, to
        /// the exception.
        /// </summary>
        private void LoadMarkFromBinaryFile(ShapeDocument shapeDocument, LocalServices localServices)
        {
            FileStream fileStream = null;
            Archive archive = null;
            int subVersion = 0;
            string strReadErr = null;
            string defaultLayerName = null;
            IxtadorLayer shapeLayer = null;
            int extralength = 0;
            int length = 0;

            try
            {
                try
                {
                    // This static member is set before any entity is read. Because it is shared by
                    // every instance, it holds the path of the most recent import.
                    BaseMarkEntity.MKHFullFillName = this.MKHPathName;
                    // Opened read-only with FileShare.ReadWrite, so the read can proceed while
                    // another process has the file open for writing.
                    fileStream = File.Open(this.MKHPathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    archive = new Archive(fileStream, global::WinMarkProConverter.ArchiveOp.load);
                    // The value read after the FileHeader marker selects which header layout the
                    // switch below follows.
                    subVersion = this.ReadSubVersion(archive, MagicNumber.FileHeader);

                    // The accepted layouts differ only in whether an extra length integer follows
                    // the version. Every case then reads the header, checks the ShapeDocument
                    // marker and reads a counted record list.
                    switch (subVersion)
                    {
                        case _versionBegin:
                            archive.Read(out this._Version);

                            this.ReadHeader(archive, ref this._GlobalProperties);
                            // If the ShapeDocument marker does not match, no records are read and
                            // the layers keep only what the header put there.
                            if (this.ReadSubVersion(archive, MagicNumber.ShapeDocument) == _versionShapeDoc)
                            {
                                archive.Read(out length);
                                this.ReadShapeList(archive, length);
                            }
                            break;
                        // Only this layout stores an extra length between the version and the
                        // header. It must be read so that ReadHeader starts at the right position
                        // in the stream.
                        case _versionStartToIncludeTimeDelay:
                            archive.Read(out this._Version);
                            archive.Read(out extralength);
                            this.ReadHeader(archive, ref this._GlobalProperties);
                            if (this.ReadSubVersion(archive, MagicNumber.ShapeDocument) == _versionShapeDoc)
                            {
                                archive.Read(out length);
                                this.ReadShapeList(archive, length);
                            }
                            break;
                        // The two later sub-versions go back to the layout without the extra
                        // length.
                        case _versionStartToIncludeTimeDelay + 1:
                        case _versionStartToIncludeTimeDelay + 2:
                            archive.Read(out this._Version);

                            this.ReadHeader(archive, ref this._GlobalProperties);
                            if (this.ReadSubVersion(archive, MagicNumber.ShapeDocument) == _versionShapeDoc)
                            {
                                archive.Read(out length);
                                this.ReadShapeList(archive, length);
                            }
                            break;
                        default:
                            // Any other sub-version aborts the load with a message naming the
                            // file. For example, file logo with sub-version 9 produces a message
                            // ending in Unknown File Version: 9.
                            strReadErr = string.Format("{0}", subVersion);
                            throw new Exception(string.Format("\"{0}\" cannot be read: Bad File Format! Unknown File Version: {1}", this.FullFileName, strReadErr));
                    }

                    // AfterMark runs on the collected properties before the unit and layers are
                    // used below.
                    AfterMark(ref _GlobalProperties);

                    // The unit text is compared case-insensitively. Only inch and mm set the
                    // document unit; any other text leaves the document's default unit unchanged.
                    if (_GlobalProperties.Unit.ToLower() == "inch")
                    {
                        shapeDocument.Units = Ixtador.Framework.Unit.Inches;
                    }
                    else if (_GlobalProperties.Unit.ToLower() == "mm")
                    {
                        shapeDocument.Units = Ixtador.Framework.Unit.Millimeters;
                    }           
                    // The layer takes the name of the first layer read from the file, or FileLayer
                    // when the file had none. Shapes from all the file's layers still go into this
                    // single layer.
                    defaultLayerName = "FileLayer";
                    if (_GlobalProperties.Layers.Count > 0)
                    {
                        defaultLayerName = _GlobalProperties.Layers[0].Name;
                    }

                    // start a file layer to add the contents of the file. 
                    shapeLayer = ConverterUtils.CreateLayer(defaultLayerName, shapeDocument.LayerList);
                    shapeDocument.LayerList.Add(shapeLayer);
                    // Before-piece signal steps are added first, so they come before every
                    // converted shape in the layer.
                    SetDigitalSignalPropertiesBeforePiece(shapeDocument);

                    // Layers and their shapes are visited in file order, and each shape's output
                    // is appended in that same order.
                    foreach (var layerRecord in _GlobalProperties.Layers)
                    {                    
                        foreach (IShape iShape in layerRecord.Shapes)
                        {
                            // Shape kinds are matched in lower case. A kind with no branch below
                            // is skipped without error and adds nothing to the document.
                            string shapeName = iShape.Shape.ToLower();
                            if (shapeName == "rectangle")
                            {
                                IList<IxtadorShape> polylineShapes = this.CreateSMDPolyline((WinmarkProConvert.WM_Shape.PolygonWMShape)iShape, localServices);
                                this.AddShapeToLayerList(polylineShapes, shapeDocument);
                            }
                            else if (shapeName == "ellipse")
                            {
                                IList<IxtadorShape> ellipseShapes = this.CreateSMDEllipse((global::A.EllipseWMShape)iShape, localServices);
                                this.AddShapeToLayerList(ellipseShapes, shapeDocument);
                            }
                            else if (shapeName == "arc")
                            {
                                IList<IxtadorShape> arcShapes = this.CreateSMDArc((global::A.ArcShapeModel)iShape, localServices);
                                this.AddShapeToLayerList(arcShapes, shapeDocument);
                            }
                            else if (shapeName == "circle")
                            {
                                IList<IxtadorShape> circleShapes = this.CreateSMDCircle((global::A.CircleWMShape)iShape, localServices);
                                this.AddShapeToLayerList(circleShapes, shapeDocument);
                            }
                            else if (shapeName == "ellipticalarc")
                            {
                                IList<IxtadorShape> ellipticalArcShapes = this.CreateSMDEllipticalArc((global::A.ArcEntityShape)iShape, localServices);
                                this.AddShapeToLayerList(ellipticalArcShapes, shapeDocument);
                            }
                            else if (shapeName == "group")
                            {
                                IList<IxtadorShape> groupShapes = this.CreateSMDGroup((ShapeGroup)iShape, localServices);
                                this.AddShapeToLayerList(groupShapes, shapeDocument);
                            }
                            else if (shapeName == "edgehatch")
                            {
                                // Edge-hatched shapes are built by ArcJumpLines according to their
                                // stored type. Any type other than ellipse, polyline or arc is
                                // built as a circle.
                                ArcJumpLines arJL = new ArcJumpLines();
                                ShapeEdgeHatch SMD1HatchedShape = (ShapeEdgeHatch)iShape;
                                if (SMD1HatchedShape.Type == IxtadorParameter.MKHEHShapeType2ElliIxtador)
                                {
                                    IList<IxtadorShape> itgNative = arJL.CreateSMDEllipse((EdgeHatchEllipse)iShape, localServices);
                                    this.AddShapeToLayerList(itgNative, shapeDocument);
                                }
                                else if (SMD1HatchedShape.Type == IxtadorParameter.MKHEHShapeType2Polyline)
                                {
                                    IList<IxtadorShape> polyLine = arJL.CreateSMDLinePolyLine((EdgeHatchPolyline)iShape, localServices);
                                    this.AddShapeToLayerList(polyLine, shapeDocument);
                                }
                                else if (SMD1HatchedShape.Type == IxtadorParameter.MKHEHShapeType2Arc)
                                {
                                    IList<IxtadorShape> arc = arJL.CreateSMDArc((EdgeHatchArc)iShape, localServices);
                                    this.AddShapeToLayerList(arc, shapeDocument);
                                }
                                else
                                {
                                    IList<IxtadorShape> circle = arJL.CreateSMDCircle((EdgeHatchCircle)iShape, localServices);
                                    this.AddShapeToLayerList(circle, shapeDocument);
                                }
                            }
                            else if (shapeName == "spot")
                            {
                                IList<IxtadorShape> dotShapes = this.CreateSMDDot((global::A.DotWMShape)iShape, localServices);
                                this.AddShapeToLayerList(dotShapes, shapeDocument);
                            }
                            else if (shapeName == "tricolourpalette")
                            {
                                // Palette shapes are built by a static helper instead of an
                                // instance method, but they go through the same layer-adding rule.
                                IList<IxtadorShape> _ColorPalette = PaletteShape.CreateSMDColorPalette((ShapeTriColourPalette)iShape, localServices);
                                this.AddShapeToLayerList(_ColorPalette, shapeDocument);
                            }
                        }
                    }
                    // After-mark signal steps are appended last, after all the shapes.
                    SetDigitalSignalPropertiesAfterMark(shapeDocument);
                }
                catch (Exception exc)
                {
                    throw exc;
                }
                finally
                {
                    // The stream is still null when File.Open itself failed, so it is closed only
                    // if it was actually opened.
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }

                    // Resetting here means a failed or successful load both leave the instance
                    // ready for another ImportFile. It also means _GlobalProperties cannot be
                    // inspected once the load returns.
                    this.Init();
                }
            }
            catch (Exception ex)
            {
                // Records every local, such as the sub-version and record count, unless an inner
                // catch has already attached data.
                AddExceptionData(ex, this, shapeDocument, localServices, fileStream, archive, subVersion, defaultLayerName, shapeLayer, extralength, strReadErr, length);
                throw;
            }
        }

        /// <summary>
        /// Maps a record name to an empty record of the matching kind, which then reads its own
        /// data from the archive. An unknown name returns null. For example, the string SpotEntity
        /// yields a new SpotEntityRecord.
        /// </summary>
        private ICommand CreateIShapeWithoutData(string RecName)
        {
            try
            {
                switch (RecName)
                {
                    case GroupedEntity:
                        return new GroupedEntityRecord();
                    case TextEntity:
                        return new TextEntityRecord();
                    case PolylineEntity:
                        return new PolylineEntityRecord();
                    case BitmapEntity:
                        return new BitmapEntityRecord();
                    case VectImpEntity:
                        return new VectImpEntityRecord();
                    case ArcEntity:
                        return new ArcEntityRecord();
                    case BareCodeEntity:
                        return new BarCodeEntityRecord();
                    case BarCode2DEntity:
                        return new BarCode2DEntityRecord();
                    case SpotEntity:
                        return new SpotEntityRecord();
                    case SurfacePlaneEntity:
                        // The surface-plane record is the only one that depends on the file
                        // version, so _Version has to be known at this point.
                        return new SurfacePlaneEntityRecord(_Version);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, RecName);
                throw;
            }
        }

        /// <summary>
        /// Reads count records, each prefixed by its name string, and adds the converted shapes to
        /// _GlobalProperties. Each record's ReadEntity consumes its own data, so records must be
        /// read strictly in stream order. An empty name consumes only the name string but still
        /// counts toward count.
        /// </summary>
        private void ReadShapeList(Archive archive, int count)
        {
            int i = 0;
            string sData = null;
            ICommand itgShape = null;
            int groupCount = 0;
            List<IShape> list = null;
            try
            {
                for (i = 0; i < count; i++)
                {
                    archive.Read(out sData);
                    if (!string.IsNullOrEmpty(sData))
                    {                    
                        itgShape = this.CreateIShapeWithoutData(sData);                    
                        // The record reads its fields here and may update the shared properties
                        // passed by ref.
                        itgShape.ReadEntity(archive, itgShape, ref _GlobalProperties);

                        if (itgShape.CommandType == ICommandType.ShapeGroup)
                        {
                            // A group's entity data is followed by a ShapeList marker and a member
                            // count. When the marker matches, the members are read and wrapped
                            // with the group record into a single ShapeGroup. The group's Read
                            // call after this block runs in either case and consumes the data that
                            // follows the member list.
                            if (this.ReadSubVersion(archive, MagicNumber.ShapeList) == _versionShapeList)
                            {
                                archive.Read(out groupCount);
                                list = ReadGroupShapeList(archive, groupCount);
                                // The members become GroupIShapeList, so the later conversion in
                                // CreateSMDGroup can turn them into one group shape.
                                var newGroup = new ShapeGroup((GroupedEntityRecord)itgShape) { GroupIShapeList = list };
                                var itgShapeList = new List<IShape> { newGroup };
                                _GlobalProperties.AddIShape(itgShapeList);
                            }                       
                            ((GroupedEntityRecord)itgShape).Read(archive);
                        }
                        else
                        {
                            // Non-group records are turned into shape models. An empty result adds
                            // nothing to the properties.
                            var shapeList = CreateIShapeForSMD(itgShape);
                            if (shapeList.Count != 0)
                            {
                                _GlobalProperties.AddIShape(shapeList);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, archive, count, i, sData, itgShape, groupCount, list);
                throw;
            }
        }

        /// <summary>
        /// Reads the member records of one group and returns their converted shapes as one flat
        /// list. Only non-group members contribute shapes; a nested group record still reads its
        /// entity data but adds nothing here. For three members where the second has an empty name,
        /// two records are read and their shapes are appended in order.
        /// </summary>
        private List<IShape> ReadGroupShapeList(Archive archive, int count)
        {
            var list = new List<IShape>();
            int i = 0;
            string sData = null;
            ICommand itgShape = null;
            try
            {
                for (i = 0; i < count; i++)
                {
                    archive.Read(out sData);

                    if (!string.IsNullOrEmpty(sData))
                    {                    
                        itgShape = this.CreateIShapeWithoutData(sData);
                        itgShape.ReadEntity(archive, itgShape, ref _GlobalProperties);

                        if (itgShape.CommandType != ICommandType.ShapeGroup)
                        {
                            var shapeList = CreateIShapeForSMD(itgShape);
                            if (shapeList != null)
                            {
                                if (shapeList.Count != 0)
                                {
                                    list.AddRange(shapeList);
                                }
                            }
                        }
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, archive, count, list, i, sData, itgShape);
                throw;
            }
        }

        /// <summary>
        /// Adds converted shapes to layer 0. When the list contains a hatch, only the hatch items
        /// are added and each is marked associative; the other items are not added by this method.
        /// Without a hatch, every item is added. For example, [hatch, ellipse] adds only the hatch,
        /// and [array] adds the array.
        /// </summary>
        private void AddShapeToLayerList(IList<IxtadorShape> shapes, ShapeDocument shapeDocument)
        {
            bool hasHatch = false;
            try
            {
                foreach (IxtadorShape item in shapes)
                {
                    if (item.ShapeType == IxtadorShapeType.Hatch)
                    {
                        hasHatch = true;
                        ((IxtadorHatch)item).Associativity = true;
                        shapeDocument.LayerList[0].ShapeList.Add(item);
                    }
                }

                if (!hasHatch)
                {
                    foreach (IxtadorShape item in shapes)
                    {
                        shapeDocument.LayerList[0].ShapeList.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, shapes, shapeDocument, hasHatch);
                throw;
            }
        }

        /// <summary>
        /// Starts a new GlobalLaserProperties and empties all five signal strings, so signal steps
        /// from one file cannot carry over into the next import.
        /// </summary>
        private void Init()
        {
            try
            {
                Clear();

                _GlobalProperties = new GlobalLaserProperties();
                WaitBeforePiece = string.Empty;
                SetDigitalBeforeMark = string.Empty;
                SetDigitalBeforePiece = string.Empty;
                WaitDigitalAfterPiece = string.Empty;
                SetDigitalAfterMark = string.Empty;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Drops the reference to the collected properties. Init replaces it with a new instance
        /// right after this call.
        /// </summary>
        private void Clear()
        {
            try
            {
                _GlobalProperties = null;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Builds a hatch whose single boundary is pShape, or returns null when there is no
        /// pattern. Callers treat a null result as meaning the shape is not hatched.
        /// </summary>
        internal static IxtadorHatch CreateHatch(IxtadorShape pShape, HatchPattern pHatchPattern, IxtadorShapeFlags ixtadorShapeFlags)
        {
            IxtadorHatch hatch = null;
            List<IxtadorShape> boundaryList = null;
            try
            {
                // A null pattern is the only way to get no hatch. CreateSMDPolyline nulls the
                // pattern for two-point lines, and CreateSMDDot always passes null.
                if (pHatchPattern != null)
                {
                    hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
                    hatch.AddHatchPatterns(pHatchPattern);
                    hatch.ShapeFlag = ixtadorShapeFlags;
                    boundaryList = new List<IxtadorShape>();
                    boundaryList.Add(pShape);
                    hatch.AddBoundaryShapes(boundaryList);
                }
                return hatch;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, pShape, pHatchPattern, ixtadorShapeFlags, hatch, boundaryList);
                throw;
            }
        }

        /// <summary>
        /// Returns null unless the shape repeats in at least one direction, and callers then add
        /// the shape and its hatch directly. With rowCount 1 and columnCount 3 an array is built.
        /// With 1 and 1, or with zero or negative counts, the result is null.
        /// </summary>
        internal static IxtadorRectangularArray CreateRectangularArray(IxtadorShape shape, int rowCount, int columnCount, float rowOffset, float columnOffset, float arrayAngle, IxtadorShapeFlags arrayShapeFlag, HatchPattern hatchPattern, IxtadorShapeFlags hatchShapeFlag, LaserProperties laserProperty, LocalServices localServices)
        {
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                if (rowCount > 1 || columnCount > 1)
                {
                    pRectangularArray = (IxtadorRectangularArray)ShapeFactory.CreateShape(IxtadorShapeType.RectangularArray);
                    // Any hatch is built from the same shape, receives the hatched laser settings,
                    // and goes into the array ahead of the shape.
                    hatch = CreateHatch(shape, hatchPattern, hatchShapeFlag);
                    if (hatch != null)
                    {
                        GroupedEntityObjectManipulation(localServices, laserProperty, hatch, true);
                        pRectangularArray.BasicShapeList.Add(hatch);
                    }
                    pRectangularArray.BasicShapeList.Add(shape);
                    pRectangularArray.RowCount = rowCount;
                    pRectangularArray.ColumnCount = columnCount;
                    pRectangularArray.RowOffset = rowOffset;
                    pRectangularArray.ColumnOffset = columnOffset;
                    pRectangularArray.ArrayAngle = arrayAngle;
                    pRectangularArray.ShapeFlag = arrayShapeFlag;
                }

                return pRectangularArray;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, shape, rowCount, columnCount, rowOffset, columnOffset, arrayAngle, arrayShapeFlag, hatchPattern, hatchShapeFlag, laserProperty, localServices, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Builds laser settings for one shape and stores the result of Clone under the
        /// LaserProperties key in its extender, registering the key when it is absent. It starts
        /// from default settings and replaces them with the project's settings for its laser type
        /// and default unit when services are given. It then overrides the marking fields with the
        /// file's parameters when those are present.
        /// </summary>
        internal static void GroupedEntityObjectManipulation(LocalServices pServices, LaserProperties polyLineParameters, IxtadorShape pIxtadorNativeObject, bool _Hatched)
        {
            ScanMaster.Data.Laser.LaserProperties ixtadorLaserProperty = null;
            ScanProject doc = null;
            try
            {
                ixtadorLaserProperty = new ScanMaster.Data.Laser.LaserProperties();
                if (pServices != null)
                {
                    doc = pServices.ScanProject;
                    ixtadorLaserProperty = LaserPropertyUtil.GetLaserProperties(pServices.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(doc.ProjectSettings.LaserType), doc.ProjectSettings.DefaultUnit);
                }

                if (polyLineParameters != null)
                {
                    // A true flag selects the outline power. Callers pass the source's IsHatched
                    // for the shape itself, true for its hatch, and false for arrays and groups.
                    // With Power 80 and outline power 40, a hatched ellipse and its hatch get 40,
                    // while an array of them gets 80.
                    if (_Hatched)
                    {
                        ixtadorLaserProperty.Power = polyLineParameters.PolylineOutlinePower;
                    }
                    else
                    {
                        ixtadorLaserProperty.Power = polyLineParameters.Power;
                    }
                    // DutyCycleOne always takes Power, regardless of which value Power received
                    // above.
                    ixtadorLaserProperty.DutyCycleOne = polyLineParameters.Power;
                    ixtadorLaserProperty.MarkingSpeed = polyLineParameters.MarkingSpeed;
                    ixtadorLaserProperty.ModulationFrequency = polyLineParameters.ModulationFrequency;
                    ixtadorLaserProperty.LaserOnDelay = polyLineParameters.LaserOnDelay;
                    ixtadorLaserProperty.MarkDelay = polyLineParameters.MarkDelay;
                    ixtadorLaserProperty.PolyDelay = polyLineParameters.PolyDelay;
                    ixtadorLaserProperty.JumpDelay = polyLineParameters.JumpDelay;
                    ixtadorLaserProperty.BreakAngle = polyLineParameters.BreakAngle;
                    ixtadorLaserProperty.JumpSpeed = polyLineParameters.JumpSpeed;
                    ixtadorLaserProperty.RepeatCount = polyLineParameters.RepeatCount;
                    // Wobble values are copied only when wobble is on. Otherwise the values from
                    // the base settings stay.
                    if (polyLineParameters.WobbleOn)
                    {
                        ixtadorLaserProperty.WobbleThickness = polyLineParameters.WobbleThickness;
                        ixtadorLaserProperty.WobbleOverlapPercentage = polyLineParameters.WobbleOverlapPercentage;
                    }
                }

                // The extender is created on demand, so both the update path and the registration
                // path below can rely on it.
                if (pIxtadorNativeObject.Extender == null)
                {
                    pIxtadorNativeObject.Extender = new PropertyExtender();
                }

                if (pIxtadorNativeObject.Extender.IsPropertyRegistered(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName))
                {
                    pIxtadorNativeObject.Extender.SetProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, ixtadorLaserProperty.Clone());
                }
                else
                {
                    pIxtadorNativeObject.Extender.RegisterProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, ixtadorLaserProperty.Clone());
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, pServices, polyLineParameters, pIxtadorNativeObject, _Hatched, ixtadorLaserProperty, doc);
                throw;
            }
        }

        /// <summary>
        /// Converts a polygon model. Two vertices become a line; any other vertex count becomes a
        /// polyline using the file's closed flag. The result is [array] when the source repeats,
        /// and otherwise [hatch, shape] or [shape], in that order.
        /// </summary>
        private IList<IxtadorShape> CreateSMDPolyline(WinmarkProConvert.WM_Shape.PolygonWMShape smd1Polyline, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            List<IxtadorPoint> vertices = null;
            HatchPattern pHatchPattern = null;
            IxtadorShape ixtadorShape = null;
            IxtadorPolyline polyline = null;
            LaserProperties parameters = null;
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                shapes = new List<IxtadorShape>();
                vertices = smd1Polyline.VertexList;
                pHatchPattern = smd1Polyline.HatchPattern;
                // A two-point line cannot enclose an area, so its hatch pattern is dropped inside
                // this branch.
                if (vertices.Count == 2)
                {
                    IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    ixtadorShape = line;
                    line.StartPoint.Copy(vertices[0]);
                    line.EndPoint.Copy(vertices[1]);
                    pHatchPattern = null;
                }
                else
                {
                    polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    ixtadorShape = polyline;
                    polyline.Closed = smd1Polyline.PolylineClosed;
                    polyline.Vertices = vertices;
                    polyline.ShapeFlag = smd1Polyline.ShapeFlag;
                    // Rectangles get the rectangle manipulator; all other polylines keep the
                    // default manipulator.
                    if (smd1Polyline.IsRectangularShape)
                    {
                        polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
                    }
                }

                // ixtadorShape is always set by one of the branches above, so this check never fails.
                if (ixtadorShape != null)
                {
                    parameters = smd1Polyline.LaserProperties;
                    // The shape's own settings use the outline power when the source is hatched.
                    GroupedEntityObjectManipulation(localServices, parameters, ixtadorShape, smd1Polyline.IsHatched);
                    // The hatch pattern is passed to the array builder, so a hatched, repeated
                    // polygon keeps its hatch inside the array.
                    pRectangularArray = CreateRectangularArray(ixtadorShape, smd1Polyline.RowCount, smd1Polyline.ColumnCount, smd1Polyline.RowOffset, smd1Polyline.ColumnOffset, smd1Polyline.ArrayAngle, smd1Polyline.ArrayShapeFlag, pHatchPattern, smd1Polyline.HatchShapeFlag, parameters, localServices);
                    if (pRectangularArray != null)
                    {
                        shapes.Add(pRectangularArray);
                        // The array gets its own settings at normal power, separate from the shape
                        // inside it.
                        GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                    }
                    else
                    {
                        hatch = CreateHatch(ixtadorShape, pHatchPattern, smd1Polyline.HatchShapeFlag);
                        if (hatch != null)
                        {
                            shapes.Add(hatch);
                            GroupedEntityObjectManipulation(localServices, parameters, hatch, true);
                        }
                        shapes.Add(ixtadorShape);
                    }
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1Polyline, localServices, shapes, vertices, pHatchPattern, ixtadorShape, polyline, parameters, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Converts an ellipse model into a full elliptical arc, then adds it as an array or as a
        /// hatch and shape, following the same pattern as the polyline.
        /// </summary>
        private IList<IxtadorShape> CreateSMDEllipse(global::A.EllipseWMShape smd1EllipseShapePort, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorEllipticalArc ellipticalArc = null;
            LaserProperties parameters = null;
            HatchPattern pHatchPattern = null;
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                shapes = new List<IxtadorShape>();
                ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);
                ellipticalArc.StartAngle = 0;
                ellipticalArc.SweepAngle = 360;
                float x = smd1EllipseShapePort.Center[0];
                float y = smd1EllipseShapePort.Center[1];
                float z = 0;
                ellipticalArc.CenterPoint.X = x;
                ellipticalArc.CenterPoint.Y = y;
                ellipticalArc.CenterPoint.Z = z;
                ellipticalArc.Clockwise = smd1EllipseShapePort.Is_Clockwise;
                // Converts the angle from degrees to radians. For example, a major-axis angle of
                // 30 becomes about 0.5236.
                ellipticalArc.AxisAngle = smd1EllipseShapePort.Major_Axis_Angle * Math.PI / 180;
                ellipticalArc.MajorLength = smd1EllipseShapePort.Major_Length;
                // The ratio is minor length over major length, so 5 and 10 give 0.5. A minor
                // length of zero or less is treated as a circle with ratio 1.
                if (smd1EllipseShapePort.Minor_Length > 0)
                {
                    ellipticalArc.RatioMinorMajor = (smd1EllipseShapePort.Minor_Length / smd1EllipseShapePort.Major_Length);
                }
                else
                {
                    ellipticalArc.RatioMinorMajor = 1f;
                }
                ellipticalArc.ShapeFlag = smd1EllipseShapePort.ShapeFlag;
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);

                // The shape tolerance is set before the laser settings and before any hatch or
                // array is built from this shape.
                GroupPolylineObject(ellipticalArc);
                parameters = smd1EllipseShapePort.LaserProperties;
                pHatchPattern = smd1EllipseShapePort.HatchPattern;
                GroupedEntityObjectManipulation(localServices, parameters, ellipticalArc, smd1EllipseShapePort.IsHatched);
                pRectangularArray = CreateRectangularArray(ellipticalArc, smd1EllipseShapePort.RowCount, smd1EllipseShapePort.ColumnCount, smd1EllipseShapePort.RowOffset, smd1EllipseShapePort.ColumnOffset, smd1EllipseShapePort.ArrayAngle, smd1EllipseShapePort.ArrayShapeFlag, pHatchPattern, smd1EllipseShapePort.HatchShapeFlag, parameters, localServices);
                if (pRectangularArray != null)
                {
                    // Only the two listed raster directions are mapped. Any other value leaves the
                    // array's default scan direction.
                    if (smd1EllipseShapePort.RasterScanDir == IxtadorParameter.RectArrayDirectionLeftToRightTopToButtom)
                    {
                        pRectangularArray.ArrayScanDirection = RectangularArrayScanningDirection.LeftToRightTopToBottom;
                    }
                    else if (smd1EllipseShapePort.RasterScanDir == IxtadorParameter.RectArrayDirectionRightToLeftTopToButtom)
                    {
                        pRectangularArray.ArrayScanDirection = RectangularArrayScanningDirection.RightToLeftTopToBottom;
                    }
                    shapes.Add(pRectangularArray);
                    GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                }
                else
                {
                    hatch = CreateHatch(ellipticalArc, pHatchPattern, smd1EllipseShapePort.HatchShapeFlag);
                    if (hatch != null)
                    {
                        shapes.Add(hatch);
                        GroupedEntityObjectManipulation(localServices, parameters, hatch, true);
                    }
                    shapes.Add(ellipticalArc);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1EllipseShapePort, localServices, shapes, ellipticalArc, parameters, pHatchPattern, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Stores a tolerance equal to one thousandth of the shape's bounding-box diagonal under
        /// the tolerance key, first registering the key with null if needed. A 30 by 40 box has
        /// diagonal 50 and gets tolerance 0.05, and a zero-size box gets 0.001. If Boundary returns
        /// false, the key keeps its registered null or earlier value.
        /// </summary>
        private void GroupPolylineObject(IxtadorShape shape)
        {
            float tolerance = 0f;
            IxtadorRectangle boundary = null;
            try
            {
                boundary = new IxtadorRectangle();
                if (shape.Extender == null)
                {
                    shape.Extender = new PropertyExtender();
                }
                if (!shape.Extender.IsPropertyRegistered(ShapeTolerancePropertyName))
                {
                    shape.Extender.RegisterProperty(ShapeTolerancePropertyName, null);
                }
                if (shape.Boundary(boundary))
                {
                    tolerance = (float)Math.Sqrt(boundary.Width * boundary.Width + boundary.Height * boundary.Height) * 0.001f;
                    tolerance = tolerance == 0f ? 0.001f : tolerance;
                    shape.Extender.SetProperty(ShapeTolerancePropertyName, tolerance);
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, shape, tolerance, boundary);
                throw;
            }
        }

        /// <summary>
        /// Converts a circular arc. The radius becomes the major length with ratio 1, and the start
        /// and sweep angles go from degrees to radians. For example, start 90 and sweep 180 become
        /// about 1.571 and 3.142.
        /// </summary>
        private IList<IxtadorShape> CreateSMDArc(global::A.ArcShapeModel smd1ArcShape, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorEllipticalArc ellipticalArc = null;
            LaserProperties parameters = null;
            HatchPattern pHatchPattern = null;
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                shapes = new List<IxtadorShape>();
                ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);
                float x = smd1ArcShape.Center[0];
                float y = smd1ArcShape.Center[1];
                float z = 0;
                ellipticalArc.CenterPoint.X = x;
                ellipticalArc.CenterPoint.Y = y;
                ellipticalArc.CenterPoint.Z = z;
                ellipticalArc.MajorLength = smd1ArcShape.Radius;
                ellipticalArc.RatioMinorMajor = 1f;
                ellipticalArc.StartAngle = smd1ArcShape.Start_Angle * Math.PI / 180;
                ellipticalArc.SweepAngle = smd1ArcShape.Sweep_Angle * Math.PI / 180;
                ellipticalArc.ShapeFlag = smd1ArcShape.ShapeFlag;
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Arc);

                GroupPolylineObject(ellipticalArc);

                parameters = smd1ArcShape.LaserProperties;
                pHatchPattern = smd1ArcShape.HatchPattern;
                GroupedEntityObjectManipulation(localServices, parameters, ellipticalArc, smd1ArcShape.IsHatched);
                pRectangularArray = CreateRectangularArray(ellipticalArc, smd1ArcShape.RowCount, smd1ArcShape.ColumnCount, smd1ArcShape.RowOffset, smd1ArcShape.ColumnOffset, smd1ArcShape.ArrayAngle, smd1ArcShape.ArrayShapeFlag, pHatchPattern, smd1ArcShape.HatchShapeFlag, parameters, localServices);
                if (pRectangularArray != null)
                {
                    shapes.Add(pRectangularArray);
                    GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                }
                else
                {
                    hatch = CreateHatch(ellipticalArc, pHatchPattern, smd1ArcShape.HatchShapeFlag);
                    if (hatch != null)
                    {
                        shapes.Add(hatch);
                        GroupedEntityObjectManipulation(localServices, parameters, hatch, true);
                    }
                    shapes.Add(ellipticalArc);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1ArcShape, localServices, shapes, ellipticalArc, parameters, pHatchPattern, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Converts a circle into a full ellipse with ratio 1 and the radius as the major length.
        /// It then builds an array, or a hatch and shape, in the same way as the other closed
        /// shapes.
        /// </summary>
        private IList<IxtadorShape> CreateSMDCircle(global::A.CircleWMShape smd1CircleShape, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorEllipticalArc ellipticalArc = null;
            LaserProperties parameters = null;
            HatchPattern pHatchPattern = null;
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                shapes = new List<IxtadorShape>();
                ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);
                ellipticalArc.StartAngle = 0;
                ellipticalArc.SweepAngle = 360;
                float x = smd1CircleShape.Center[0];
                float y = smd1CircleShape.Center[1];
                float z = 0;
                ellipticalArc.CenterPoint.X = x;
                ellipticalArc.CenterPoint.Y = y;
                ellipticalArc.CenterPoint.Z = z;
                ellipticalArc.MajorLength = smd1CircleShape.Radius;
                ellipticalArc.RatioMinorMajor = 1f;
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);

                GroupPolylineObject(ellipticalArc);

                parameters = smd1CircleShape.LaserProperties;
                pHatchPattern = smd1CircleShape.HatchPattern;
                GroupedEntityObjectManipulation(localServices, parameters, ellipticalArc, smd1CircleShape.IsHatched);
                pRectangularArray = CreateRectangularArray(ellipticalArc, smd1CircleShape.RowCount, smd1CircleShape.ColumnCount, smd1CircleShape.RowOffset, smd1CircleShape.ColumnOffset, smd1CircleShape.ArrayAngle, smd1CircleShape.ArrayShapeFlag, pHatchPattern, smd1CircleShape.HatchShapeFlag, parameters, localServices);
                // Only the two listed raster directions set the array's scan direction; any other
                // value leaves the default.
                if (pRectangularArray != null)
                {
                    if (smd1CircleShape.RasterScanDir == IxtadorParameter.RectArrayDirectionLeftToRightTopToButtom)
                    {
                        pRectangularArray.ArrayScanDirection = RectangularArrayScanningDirection.LeftToRightTopToBottom;
                    }
                    else if (smd1CircleShape.RasterScanDir == IxtadorParameter.RectArrayDirectionRightToLeftTopToButtom)
                    {
                        pRectangularArray.ArrayScanDirection = RectangularArrayScanningDirection.RightToLeftTopToBottom;
                    }
                    shapes.Add(pRectangularArray);
                    GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                }
                else
                {
                    hatch = CreateHatch(ellipticalArc, pHatchPattern, smd1CircleShape.HatchShapeFlag);
                    if (hatch != null)
                    {
                        shapes.Add(hatch);
                        GroupedEntityObjectManipulation(localServices, parameters, hatch, true);
                    }
                    ellipticalArc.ShapeFlag = smd1CircleShape.ShapeFlag;
                    shapes.Add(ellipticalArc);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1CircleShape, localServices, shapes, ellipticalArc, parameters, pHatchPattern, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Converts an elliptical arc. The 0 and 360 assigned first are overwritten below by the
        /// file's start and sweep angles, converted to radians.
        /// </summary>
        private IList<IxtadorShape> CreateSMDEllipticalArc(global::A.ArcEntityShape smd1EllipticalArcShape, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorEllipticalArc ellipticalArc = null;
            LaserProperties parameters = null;
            HatchPattern pHatchPattern = null;
            IxtadorRectangularArray pRectangularArray = null;
            IxtadorHatch hatch = null;
            try
            {
                shapes = new List<IxtadorShape>();
                ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);
                ellipticalArc.StartAngle = 0;
                ellipticalArc.SweepAngle = 360;
                float x = smd1EllipticalArcShape.Center[0];
                float y = smd1EllipticalArcShape.Center[1];
                float z = 0;
                ellipticalArc.CenterPoint.X = x;
                ellipticalArc.CenterPoint.Y = y;
                ellipticalArc.CenterPoint.Z = z;
                ellipticalArc.AxisAngle = smd1EllipticalArcShape.Major_Axis_Angle * Math.PI / 180;
                ellipticalArc.MajorLength = smd1EllipticalArcShape.Major_Length;
                // The ratio is minor over major, so 3 and 12 give 0.25.
                ellipticalArc.RatioMinorMajor = (smd1EllipticalArcShape.Minor_Length / smd1EllipticalArcShape.Major_Length);
                ellipticalArc.StartAngle = smd1EllipticalArcShape.Start_Angle * Math.PI / 180;
                ellipticalArc.SweepAngle = smd1EllipticalArcShape.Sweep_Angle * Math.PI / 180;
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Arc);

                GroupPolylineObject(ellipticalArc);

                parameters = smd1EllipticalArcShape.LaserProperties;
                pHatchPattern = smd1EllipticalArcShape.HatchPattern;
                GroupedEntityObjectManipulation(localServices, parameters, ellipticalArc, smd1EllipticalArcShape.IsHatched);
                pRectangularArray = CreateRectangularArray(ellipticalArc, smd1EllipticalArcShape.RowCount, smd1EllipticalArcShape.ColumnCount, smd1EllipticalArcShape.RowOffset, smd1EllipticalArcShape.ColumnOffset, smd1EllipticalArcShape.ArrayAngle, smd1EllipticalArcShape.ArrayShapeFlag, pHatchPattern, smd1EllipticalArcShape.HatchShapeFlag, parameters, localServices);
                if (pRectangularArray != null)
                {
                    shapes.Add(pRectangularArray);
                    GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                }
                else
                {
                    hatch = CreateHatch(ellipticalArc, pHatchPattern, smd1EllipticalArcShape.HatchShapeFlag);
                    if (hatch != null)
                    {
                        shapes.Add(hatch);
                        GroupedEntityObjectManipulation(localServices, parameters, hatch, true);
                    }
                    shapes.Add(ellipticalArc);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1EllipticalArcShape, localServices, shapes, ellipticalArc, parameters, pHatchPattern, pRectangularArray, hatch);
                throw;
            }
        }

        /// <summary>
        /// Builds one group shape from a ShapeGroup's members. Only rectangle, ellipse and circle
        /// members are converted; other member kinds are skipped. Each member becomes its own array
        /// when its counts exceed 1, and the whole group becomes an array when the group's counts
        /// do. In this method, laser settings go only to the group and to hatches built inside
        /// member arrays.
        /// </summary>
        private IList<IxtadorShape> CreateSMDGroup(ShapeGroup itgGroup, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorGroup itgGSGroup = null;
            List<IxtadorShape> shapeCollection = null;
            LaserProperties groupParameters = null;
            IxtadorRectangularArray groupArray = null;
            try
            {
                shapes = new List<IxtadorShape>();
                itgGSGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                itgGSGroup.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Group);
                shapeCollection = new List<IxtadorShape>();
                // Members are converted only when the new group exposes a shape list.
                if (itgGSGroup.ShapeList != null)
                {
                    foreach (IShape iShape in itgGroup.GroupIShapeList)
                    {
                        if (iShape.Shape.ToLower() == "rectangle")
                        {
                            WinmarkProConvert.WM_Shape.PolygonWMShape smd1RectShape = (WinmarkProConvert.WM_Shape.PolygonWMShape)iShape;
                            IxtadorPolyline gsRectangle = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                            for (int iP = 0; iP < smd1RectShape.VertexList.Count; iP++)
                            {
                                IxtadorPoint pt = smd1RectShape.VertexList[iP];
                                // With three or more points, a last point equal to the first
                                // closes the polyline instead of being added. For example,
                                // (0,0),(1,0),(1,1),(0,0) gives three vertices and Closed set to
                                // true. A two-point list is copied as it is.
                                if (smd1RectShape.VertexList.Count > 2 && iP == (smd1RectShape.VertexList.Count - 1))
                                {
                                    if (pt.EqualXYZ(smd1RectShape.VertexList[0]))
                                    {
                                        gsRectangle.Closed = true;
                                    }
                                    else
                                    {
                                        gsRectangle.Vertices.Add(pt);
                                    }
                                }
                                else
                                {
                                    gsRectangle.Vertices.Add(pt);
                                }
                            }
                            // Member arrays are built here only when a member repeats, so
                            // CreateRectangularArray does not return null in this branch.
                            if (smd1RectShape.ColumnCount > 1 || smd1RectShape.RowCount > 1)
                            {
                                LaserProperties parameters = smd1RectShape.LaserProperties;
                                HatchPattern pHatchPattern = smd1RectShape.HatchPattern;
                                IxtadorRectangularArray pRectangularArray = CreateRectangularArray(gsRectangle, smd1RectShape.RowCount, smd1RectShape.ColumnCount, smd1RectShape.RowOffset, smd1RectShape.ColumnOffset, smd1RectShape.ArrayAngle, smd1RectShape.ArrayShapeFlag, pHatchPattern, smd1RectShape.HatchShapeFlag, parameters, localServices);
                                shapeCollection.Add(pRectangularArray);
                            }
                            else
                            {
                                shapeCollection.Add(gsRectangle);
                            }
                        }
                        else if (iShape.Shape.ToLower() == "ellipse")
                        {
                            global::A.EllipseWMShape smd1EllipseShapePort = (global::A.EllipseWMShape)iShape;
                            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);
                            ellipticalArc.StartAngle = 0;
                            ellipticalArc.SweepAngle = 360;
                            float x = smd1EllipseShapePort.Center[0];
                            float y = smd1EllipseShapePort.Center[1];
                            float z = 0;
                            ellipticalArc.CenterPoint.X = x;
                            ellipticalArc.CenterPoint.Y = y;
                            ellipticalArc.CenterPoint.Z = z;
                            ellipticalArc.Clockwise = smd1EllipseShapePort.Is_Clockwise;
                            ellipticalArc.AxisAngle = smd1EllipseShapePort.Major_Axis_Angle * Math.PI / 180;
                            ellipticalArc.MajorLength = smd1EllipseShapePort.Major_Length;
                            ellipticalArc.RatioMinorMajor = (smd1EllipseShapePort.Minor_Length / smd1EllipseShapePort.Major_Length);
                            ellipticalArc.ShapeFlag = smd1EllipseShapePort.ShapeFlag;
                            ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);

                            GroupPolylineObject(ellipticalArc);
                            if (smd1EllipseShapePort.ColumnCount > 1 || smd1EllipseShapePort.RowCount > 1)
                            {
                                LaserProperties parameters = smd1EllipseShapePort.LaserProperties;
                                HatchPattern pHatchPattern = smd1EllipseShapePort.HatchPattern;
                                IxtadorRectangularArray pRectangularArray = CreateRectangularArray(ellipticalArc, smd1EllipseShapePort.RowCount, smd1EllipseShapePort.ColumnCount, smd1EllipseShapePort.RowOffset, smd1EllipseShapePort.ColumnOffset, smd1EllipseShapePort.ArrayAngle, smd1EllipseShapePort.ArrayShapeFlag, pHatchPattern, smd1EllipseShapePort.HatchShapeFlag, parameters, localServices);
                                shapeCollection.Add(pRectangularArray);
                            }
                            else
                            {
                                shapeCollection.Add(ellipticalArc);
                            }
                        }
                        else if (iShape.Shape.ToLower() == "circle")
                        {
                            global::A.CircleWMShape smd1CircleShape = (global::A.CircleWMShape)iShape;
                            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.Ellipse);

                            ellipticalArc.StartAngle = 0;
                            ellipticalArc.SweepAngle = 360;
                            float x = smd1CircleShape.Center[0];
                            float y = smd1CircleShape.Center[1];
                            float z = 0;
                            ellipticalArc.CenterPoint.X = x;
                            ellipticalArc.CenterPoint.Y = y;
                            ellipticalArc.CenterPoint.Z = z;
                            ellipticalArc.MajorLength = smd1CircleShape.Radius;
                            ellipticalArc.RatioMinorMajor = 1f;
                            ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);

                            GroupPolylineObject(ellipticalArc);

                            if (smd1CircleShape.ColumnCount > 1 || smd1CircleShape.RowCount > 1)
                            {
                                LaserProperties parameters = smd1CircleShape.LaserProperties;
                                HatchPattern pHatchPattern = smd1CircleShape.HatchPattern;
                                IxtadorRectangularArray pRectangularArray = CreateRectangularArray(ellipticalArc, smd1CircleShape.RowCount, smd1CircleShape.ColumnCount, smd1CircleShape.RowOffset, smd1CircleShape.ColumnOffset, smd1CircleShape.ArrayAngle, smd1CircleShape.ArrayShapeFlag, pHatchPattern, smd1CircleShape.HatchShapeFlag, parameters, localServices);
                                shapeCollection.Add(pRectangularArray);
                            }
                            else
                            {
                                shapeCollection.Add(ellipticalArc);
                            }
                        }
                    }
                }

                // Members are added to the group in their source order.
                itgGSGroup.AddShapes(shapeCollection);
                groupParameters = itgGroup.LaserProperties;
                GroupedEntityObjectManipulation(localServices, groupParameters, itgGSGroup, false);

                // The group array never gets a hatch because the pattern passed is null. The
                // placeholder array flag is replaced by the group's own array flag below.
                groupArray = CreateRectangularArray(itgGSGroup, itgGroup.RowCount, itgGroup.ColumnCount, itgGroup.RowOffset, itgGroup.ColumnOffset, itgGroup.ArrayAngle, IxtadorShapeFlags.NoPrimaryMark, null, IxtadorShapeFlags.NoPrimaryMark, groupParameters, localServices);
                if (groupArray != null)
                {
                    groupArray.ShapeFlag = itgGroup.ArrayShapeFlag;
                    if (itgGroup.RasterScanDir == IxtadorParameter.RectArrayDirectionLeftToRightTopToButtom)
                    {
                        groupArray.ArrayScanDirection = RectangularArrayScanningDirection.LeftToRightTopToBottom;
                    }
                    else if (itgGroup.RasterScanDir == IxtadorParameter.RectArrayDirectionRightToLeftTopToButtom)
                    {
                        groupArray.ArrayScanDirection = RectangularArrayScanningDirection.RightToLeftTopToBottom;
                    }
                    shapes.Add(groupArray);
                }
                else
                {
                    shapes.Add(itgGSGroup);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, itgGroup, localServices, shapes, itgGSGroup, shapeCollection, groupParameters, groupArray);
                throw;
            }
        }

        /// <summary>
        /// Converts a spot into a dot at its 3D location and records the dot duration in the
        /// extender. Dots never get a hatch, so the result is either [array] or [dot].
        /// </summary>
        private IList<IxtadorShape> CreateSMDDot(global::A.DotWMShape smd1DotShape, LocalServices localServices)
        {
            IList<IxtadorShape> shapes = null;
            IxtadorDot dot = null;
            IxtadorPoint location = null;
            int dotDuration = 0;
            LaserProperties parameters = null;
            HatchPattern pHatchPattern = null;
            IxtadorRectangularArray pRectangularArray = null;
            try
            {
                shapes = new List<IxtadorShape>();
                dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                location = smd1DotShape.LocationPoint;
                dot.X = location.X;
                dot.Y = location.Y;
                dot.Z = location.Z;
                dot.ShapeFlag = smd1DotShape.ShapeFlag;
                dotDuration = smd1DotShape.DotDuration;
                if (dot.Extender == null)
                {
                    dot.Extender = new PropertyExtender();
                }
                if (dot.Extender.IsPropertyRegistered(DotDurationPropertyName))
                {
                    dot.Extender.SetProperty(DotDurationPropertyName, dotDuration);
                }
                else
                {
                    dot.Extender.RegisterProperty(DotDurationPropertyName, dotDuration);
                }

                parameters = smd1DotShape.LaserProperties;
                GroupedEntityObjectManipulation(localServices, parameters, dot, false);
                pHatchPattern = null;
                pRectangularArray = CreateRectangularArray(dot, smd1DotShape.RowCount, smd1DotShape.ColumnCount, smd1DotShape.RowOffset, smd1DotShape.ColumnOffset, smd1DotShape.ArrayAngle, smd1DotShape.ArrayShapeFlag, pHatchPattern, IxtadorShapeFlags.NoPrimaryMark, parameters, localServices);
                if (pRectangularArray != null)
                {
                    shapes.Add(pRectangularArray);
                    GroupedEntityObjectManipulation(localServices, parameters, pRectangularArray, false);
                }
                else
                {
                    shapes.Add(dot);
                }
                return shapes;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, smd1DotShape, localServices, shapes, dot, location, dotDuration, parameters, pHatchPattern, pRectangularArray);
                throw;
            }
        }

        /// <summary>
        /// Maps a signal character's position to a pin slot. Position 0 goes to slot 7, positions 1
        /// to 7 go to slots 0 to 6, and higher positions keep their own value. For the string
        /// 10000001, position 0 sets slot 7 and position 7 sets slot 6.
        /// </summary>
        private int GetPinIndex(int index)
        {
            int pinIndex = 0;
            try
            {
                pinIndex = index - 1;
                if (index == 0)
                {
                    pinIndex = 7;
                }
                else if (index > 7)
                {
                    pinIndex = index;
                }
                return pinIndex;
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, index, pinIndex);
                throw;
            }
        }

        /// <summary>
        /// Adds one write-port step with eight pin states, all NoChange except where the signal has
        /// '1' (High) or '0' (Low). Any other character leaves its pin unchanged. With the signal
        /// 1x0, slot 7 goes High and slot 1 goes Low.
        /// </summary>
        private void AddWritePort(string signal, ShapeDocument shapeDocument)
        {
            IxtadorWritePort writePort = null;
            bool hasPinChange = false;
            int i = 0;
            char pinChar = '\0';
            int pinIndex = 0;
            try
            {
                writePort = ShapeFactory.CreateShape(IxtadorShapeType.WritePort) as IxtadorWritePort;
                writePort.WritePortStyle = WritePortStyle.Pins;
                for (int pin = 0; pin < 8; pin++)
                {
                    writePort.StausList.Add(WritePinStatus.NoChange);
                }
                hasPinChange = false;
                for (i = 0; i < signal.Length; i++)
                {
                    pinChar = signal[i];
                    pinIndex = GetPinIndex(i);
                    if (pinChar == '1')
                    {
                        writePort.StausList[pinIndex] = WritePinStatus.High;
                        hasPinChange = true;
                    }
                    else if (pinChar == '0')
                    {
                        writePort.StausList[pinIndex] = WritePinStatus.Low;
                        hasPinChange = true;
                    }
                }
                // The step is added only if at least one character was '0' or '1', so a signal
                // such as xxxx adds nothing.
                if (writePort != null && hasPinChange)
                {
                    shapeDocument.LayerList[0].ShapeList.Add(writePort);
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, signal, shapeDocument, writePort, hasPinChange, i, pinChar, pinIndex);
                throw;
            }
        }

        /// <summary>
        /// Adds one wait step for each '0' or '1' character, waiting on pin i+1 (1-based) for that
        /// level; other characters add nothing. With x1, a single wait on pin 2 for value 1 is
        /// added. With 01, two steps are added in string order.
        /// </summary>
        private void AddWaitForIO(string signal, ShapeDocument shapeDocument)
        {
            int i = 0;
            char pinChar = '\0';
            IxtadorWaitForIO waitForIO = null;
            try
            {
                for (i = 0; i < signal.Length; i++)
                {
                    pinChar = signal[i];
                    waitForIO = null;
                    if (pinChar == '1')
                    {
                        waitForIO = ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO) as IxtadorWaitForIO;
                        waitForIO.SelectedPin.PinIndex = i + 1;
                        waitForIO.SelectedTrigger.TriggerValue = 1;
                    }
                    else if (pinChar == '0')
                    {
                        waitForIO = ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO) as IxtadorWaitForIO;
                        waitForIO.SelectedPin.PinIndex = i + 1;
                        waitForIO.SelectedTrigger.TriggerValue = 0;
                    }
                    if (waitForIO != null)
                    {
                        shapeDocument.LayerList[0].ShapeList.Add(waitForIO);
                    }
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, signal, shapeDocument, i, pinChar, waitForIO);
                throw;
            }
        }

        /// <summary>
        /// Adds steps to the layer in this order: set outputs before the piece, wait for inputs
        /// before the piece, then set outputs before the mark. An empty string skips its step.
        /// </summary>
        private void SetDigitalSignalPropertiesBeforePiece(ShapeDocument shapeDocument)
        {
            try
            {
                if (SetDigitalBeforePiece != string.Empty)
                {
                    AddWritePort(SetDigitalBeforePiece, shapeDocument);
                }
                if (WaitBeforePiece != string.Empty)
                {
                    AddWaitForIO(WaitBeforePiece, shapeDocument);
                }
                if (SetDigitalBeforeMark != string.Empty)
                {
                    AddWritePort(SetDigitalBeforeMark, shapeDocument);
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, shapeDocument);
                throw;
            }
        }

        /// <summary>
        /// Runs after the shapes: first wait for inputs after the piece, then set outputs after the
        /// mark. A null or empty string skips its step.
        /// </summary>
        private void SetDigitalSignalPropertiesAfterMark(ShapeDocument shapeDocument)
        {
            try
            {
                if (!string.IsNullOrEmpty(WaitDigitalAfterPiece))
                {
                    AddWaitForIO(WaitDigitalAfterPiece, shapeDocument);
                }
                if (!string.IsNullOrEmpty(SetDigitalAfterMark))
                {
                    AddWritePort(SetDigitalAfterMark, shapeDocument);
                }
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, shapeDocument);
                throw;
            }
        }
        #endregion

        #region IDisposable implmentation
        /// <summary>
        /// Follows the dispose pattern, but Dispose(true) only records the disposed state. The file
        /// stream has already been closed by the load itself.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this);
                throw;
            }
        }
        private void Dispose(bool disposing)
        {
            try
            {
                _disposed = true ; 
            }
            catch (Exception ex)
            {
                AddExceptionData(ex, this, disposing);
                throw;
            }

        }
        #endregion
    }
}
