// System
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace ThreeDCore
{
    /// <summary>
    /// Entry to the native 3D core. An instance holds one 3D project and raises ShapeListChanged
    /// for the data models bound to it; the static members turn managed values into the native
    /// calls and copy native results (ids, buffers) into managed ones.
    /// </summary>
    public class ThreeDCoreMain
    {
        #region Fields

        /// <summary>
        /// Callbacks handed to the native side, kept here so they are not collected.
        /// </summary>
        private readonly List<ShapeListChangedCallback> callbacks = new List<ShapeListChangedCallback>();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ShapeListChangedCallback();

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Creates and initialises a new native 3D project.
        /// </summary>
        public ThreeDCoreMain()
        {
            this.Project3D = NativeMethods.Init3DProject();
        }

        #endregion Constructor

        #region Project

        /// <summary>
        /// Raised when the shape list of a data model bound by BindDataModelEvents changes.
        /// </summary>
        public event EventHandler<ShapeListChangedEventArgs> ShapeListChanged;

        /// <summary>
        /// Gets the native 3D project.
        /// </summary>
        public IntPtr Project3D { get; private set; }

        /// <summary>
        /// Has the native model report changes of its shape list through ShapeListChanged.
        /// </summary>
        public void BindDataModelEvents(IntPtr dataModel)
        {
            ShapeListChangedCallback callback = () => this.ShapeListChanged?.Invoke(this, new ShapeListChangedEventArgs(dataModel));
            this.callbacks.Add(callback);
            NativeMethods.SetShapeListChangedEvent(dataModel, callback);
        }

        /// <summary>
        /// Opens a 3D model file into this project and returns its data model.
        /// </summary>
        public IntPtr Open(string fileName)
        {
            return NativeMethods.OnOpen(this.Project3D, fileName);
        }

        #endregion Project

        #region Model

        public static void SetModel3DUnit(IntPtr dataModel, Unit unit)
        {
            NativeMethods.OnSet3DModelUnit(dataModel, (int)unit);
        }

        public static void NewCommand(IntPtr dataModel)
        {
            NativeMethods.NewCommand(dataModel);
        }

        public static void CommitCommand(IntPtr dataModel)
        {
            NativeMethods.CommitCommand(dataModel);
        }

        public static void AbortCommand(IntPtr dataModel)
        {
            NativeMethods.AbortCommand(dataModel);
        }

        /// <summary>
        /// Fills the list with the model's shapes in the model's order.
        /// </summary>
        public static void RearrangeShapeList(IntPtr dataModel, Collection<Shape3D> shapeList)
        {
            int count;
            IntPtr ids = NativeMethods.GetObjects(dataModel, out count);
            AddShapes(dataModel, ReadIds(ids, count), shapeList);
        }

        public static Collection<Shape3D> OpenIGESFile(IntPtr dataModel, string fileName, double ratio, bool moveToOrigin)
        {
            int count;
            IntPtr ids = NativeMethods.OnOpenIGESFile(dataModel, fileName, out count, ratio, moveToOrigin);
            return AddShapes(dataModel, ReadIds(ids, count), new Collection<Shape3D>());
        }

        public static Collection<Shape3D> OpenSTEPFile(IntPtr dataModel, string fileName, double ratio, bool moveToOrigin)
        {
            int count;
            IntPtr ids = NativeMethods.OnOpenSTEPFile(dataModel, fileName, out count, ratio, moveToOrigin);
            return AddShapes(dataModel, ReadIds(ids, count), new Collection<Shape3D>());
        }

        /// <summary>
        /// An STL file gives one mesh shape.
        /// </summary>
        public static Collection<Shape3D> OpenSTLFile(IntPtr dataModel, string fileName, double ratio, bool moveToOrigin)
        {
            string id = ReadId(NativeMethods.OnOpenSTLFile(dataModel, fileName, ratio, moveToOrigin));
            return AddShapes(dataModel, new[] { id }, new Collection<Shape3D>());
        }

        public static BoundingBox ReadAndGetBoundingBoxForIGESFile(string fileName, Unit unit)
        {
            double xMin = 0, yMin = 0, zMin = 0, xMax = 0, yMax = 0, zMax = 0;
            NativeMethods.ReadAndGetBoundingBoxForIGESFile(fileName, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax, unit);
            return NewBoundingBox(xMin, yMin, zMin, xMax, yMax, zMax);
        }

        public static BoundingBox ReadAndGetBoundingBoxForSTEPFile(string fileName, Unit unit)
        {
            double xMin = 0, yMin = 0, zMin = 0, xMax = 0, yMax = 0, zMax = 0;
            NativeMethods.ReadAndGetBoundingBoxForSTEPFile(fileName, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax, unit);
            return NewBoundingBox(xMin, yMin, zMin, xMax, yMax, zMax);
        }

        public static BoundingBox ReadAndGetBoundingBoxForSTLFile(string fileName, Unit unit)
        {
            double xMin = 0, yMin = 0, zMin = 0, xMax = 0, yMax = 0, zMax = 0;
            NativeMethods.ReadAndGetBoundingBoxForSTLFile(fileName, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax, unit);
            return NewBoundingBox(xMin, yMin, zMin, xMax, yMax, zMax);
        }

        public static void SetStlShapesFromBuffer(IntPtr dataModel, double[] buffer, int count)
        {
            NativeMethods.SetStlToListFromBuffer(dataModel, buffer, count);
        }

        #endregion Model

        #region Shapes

        public static string CreateBox(string name, IntPtr dataModel, double x, double y, double z, double length, double width, double height)
        {
            return ReadId(NativeMethods.OnCreateBox(name, dataModel, x, y, z, length, width, height));
        }

        public static string CreateCone(string name, IntPtr dataModel, double x, double y, double z, double baseRadius, double topRadius, double height)
        {
            return ReadId(NativeMethods.OnCreateCone(name, dataModel, x, y, z, baseRadius, topRadius, height));
        }

        public static string CreateCylinder(string name, IntPtr dataModel, double x, double y, double z, double radius, double height)
        {
            return ReadId(NativeMethods.OnCreateCylinder(name, dataModel, x, y, z, radius, height));
        }

        public static string CreateSphere(string name, IntPtr dataModel, double x, double y, double z, double radius)
        {
            return ReadId(NativeMethods.OnCreateSphere(name, dataModel, x, y, z, radius));
        }

        /// <summary>
        /// Extrudes one polyline given as XYZ triplets; pointCount is the number of points.
        /// </summary>
        public static string Create2DExtrude(string name, IntPtr dataModel, double[] pointArray, int pointCount, double extrudeHeight, double baseX, double baseY, double baseZ)
        {
            return ReadId(NativeMethods.OnCreate2DExtrude(name, dataModel, pointArray, pointCount, extrudeHeight, baseX, baseY, baseZ));
        }

        /// <summary>
        /// Extrudes several polylines (the outlines of a character) as one shape. Each polyline is
        /// handed over as a buffer of XYZ triplets.
        /// </summary>
        public static string CreateExtrudeForCharacter(List<IxtadorPoint[]> polylines, double extrudeHeight, IntPtr dataModel, string name, double baseX, double baseY, double baseZ)
        {
            IntPtr[] polylineArray = new IntPtr[polylines.Count];
            int[] pointCountArray = new int[polylines.Count];
            try
            {
                for (int i = 0; i < polylines.Count; i++)
                {
                    IxtadorPoint[] polyline = polylines[i];
                    double[] buffer = new double[polyline.Length * 3];
                    for (int j = 0; j < polyline.Length; j++)
                    {
                        buffer[3 * j] = polyline[j].X;
                        buffer[(3 * j) + 1] = polyline[j].Y;
                        buffer[(3 * j) + 2] = polyline[j].Z;
                    }

                    pointCountArray[i] = polyline.Length;
                    polylineArray[i] = Marshal.AllocCoTaskMem(sizeof(double) * buffer.Length);
                    Marshal.Copy(buffer, 0, polylineArray[i], buffer.Length);
                }

                return ReadId(NativeMethods.OnCreate2DCharacterExtrude(name, dataModel, polylineArray, polylines.Count, pointCountArray, extrudeHeight, baseX, baseY, baseZ));
            }
            finally
            {
                foreach (IntPtr polyline in polylineArray)
                {
                    Marshal.FreeCoTaskMem(polyline);
                }
            }
        }

        public static string CreateBrepShapeFromBuffer(IntPtr dataModel, byte[] brepBuffer, int sizeOfBuffer)
        {
            return ReadId(NativeMethods.OnCreateBrepShapeFromBuffer(dataModel, brepBuffer, sizeOfBuffer));
        }

        public static string CreateMeshShapeFromBuffer(IntPtr dataModel, double[] meshBuffer, int sizeOfBuffer)
        {
            return ReadId(NativeMethods.OnCreateMeshShapeFromBuffer(dataModel, meshBuffer, sizeOfBuffer));
        }

        /// <summary>
        /// The returned buffer is freed with FreeArrayMemory.
        /// </summary>
        public static IntPtr GetBrepShapeBuffer(IntPtr dataModel, string shapeId, out int count)
        {
            return NativeMethods.OnGetBrepShapeBuffer(dataModel, shapeId, out count);
        }

        /// <summary>
        /// The returned buffer is freed with FreeArrayMemory.
        /// </summary>
        public static IntPtr GetMeshShapeBuffer(IntPtr dataModel, string shapeId, out int count)
        {
            return NativeMethods.OnGetMeshShapeBuffer(dataModel, shapeId, out count);
        }

        public static void FreeArrayMemory(IntPtr buffer)
        {
            NativeMethods.FreeArray(buffer);
        }

        public static void GetShapeTransformation(IntPtr dataModel, string shapeId, double[] transformationMatrix)
        {
            NativeMethods.OnGetShapeTransformation(dataModel, shapeId, transformationMatrix, transformationMatrix.Length);
        }

        public static void ApplyShapeTransformation(IntPtr dataModel, string shapeId, double[] transformationMatrix, bool skipUndo)
        {
            NativeMethods.OnApplyShapeTransformation(dataModel, shapeId, transformationMatrix, transformationMatrix.Length, skipUndo);
        }

        #endregion Shapes

        #region Operation Data Holders

        public static IntPtr GetOperationDataHolder()
        {
            return NativeMethods.OnGetOperationDataHolder();
        }

        public static void AddShapeIdToHolder(IntPtr dataHolder, string shapeId)
        {
            NativeMethods.OnAddShapeIdToHolder(dataHolder, shapeId);
        }

        public static void FreeOperationDataHolder(IntPtr dataHolder)
        {
            NativeMethods.FreeOperationDataHolder(dataHolder);
        }

        public static IntPtr GetShapeModifyDataHolder(double[] propertyList, int sizeOfPropertyList, Unit unit)
        {
            return NativeMethods.OnGetShapeModifyDataHolder(propertyList, sizeOfPropertyList, unit);
        }

        public static IntPtr GetMoveDataHolder(double xMovement, double yMovement, double zMovement, Unit unit)
        {
            return NativeMethods.OnGetMoveDataHolder(xMovement, yMovement, zMovement, unit);
        }

        /// <summary>
        /// Moves the shapes so that the given point of their bounding volume lies on the origin.
        /// </summary>
        public static IntPtr GetMoveDataHolder(BasePoint basePoint)
        {
            return NativeMethods.OnGetMoveToOriginDataHolder((int)basePoint);
        }

        public static IntPtr GetScaleDataHolder(double scaleX, double scaleY, double scaleZ, BasePoint basePoint)
        {
            return NativeMethods.OnGetScaleDataHolder(scaleX, scaleY, scaleZ, (int)basePoint);
        }

        public static IntPtr GetRotationDataHolder(Axis axis, double angle)
        {
            return NativeMethods.OnGetRotationDataHolder(axis, angle);
        }

        public static IntPtr GetRotationDataHolderWithPointAndVector(double x, double y, double z, double i, double j, double k, double angle, Unit unit)
        {
            return NativeMethods.OnGetRotationDataHolderForArbitraryAxis(x, y, z, i, j, k, angle, unit);
        }

        /// <summary>
        /// The axis runs from the first point through the second.
        /// </summary>
        public static IntPtr GetRotationDataHolderWithTwoPoints(double x1, double y1, double z1, double x2, double y2, double z2, double angle, Unit unit)
        {
            return NativeMethods.OnGetRotationDataHolderForArbitraryAxis(x1, y1, z1, x2 - x1, y2 - y1, z2 - z1, angle, unit);
        }

        public static IntPtr GetMirrorDataHolder(Axis axis, bool keepOriginal, Unit unit)
        {
            return NativeMethods.OnGetMirrorDataHolder(axis, 0, 0, 0, 0, 0, 0, keepOriginal, unit);
        }

        public static IntPtr GetMirrorDataHolderWithPointAndVector(double x, double y, double z, double i, double j, double k, bool keepOriginal, Unit unit)
        {
            return NativeMethods.OnGetMirrorDataHolder(Axis.ArbitraryAxis, x, y, z, i, j, k, keepOriginal, unit);
        }

        /// <summary>
        /// The mirror axis runs from the first point through the second.
        /// </summary>
        public static IntPtr GetMirrorDataHolderWithTwoPoints(double x1, double y1, double z1, double x2, double y2, double z2, bool keepOriginal, Unit unit)
        {
            return NativeMethods.OnGetMirrorDataHolder(Axis.ArbitraryAxis, x1, y1, z1, x2 - x1, y2 - y1, z2 - z1, keepOriginal, unit);
        }

        public static IntPtr GetRevolveDataHolder(Axis axis, double angle)
        {
            return NativeMethods.GetRevolveDataHolder(axis, angle);
        }

        public static IntPtr GetRevolveDataHolderWithArbitraryAxis(double x, double y, double z, double i, double j, double k, double angle, Unit unit)
        {
            return NativeMethods.GetRevolveDataHolderWithArbitraryAxis(x, y, z, i, j, k, angle, unit);
        }

        public static IntPtr GetFilletDataHolder(double radius, Unit unit)
        {
            return NativeMethods.OnGetFilletDataHolder(radius, unit);
        }

        public static IntPtr GetFaceOrientDataHolder(Axis axis, Unit unit)
        {
            return NativeMethods.GetFaceOrientDataHolder(axis, unit);
        }

        public static IntPtr GetAlignDataHolder(Alignment alignmentType)
        {
            return NativeMethods.OnGetAlignDataHolder((int)alignmentType);
        }

        #endregion Operation Data Holders

        #region Engraving

        /// <summary>
        /// Builds the engraving holder from the sections, in list order, with each section's hatch
        /// patterns. The first section's layer order is the order of the whole engraving.
        /// </summary>
        public static IntPtr GetEngravingDataHolder(Collection<EngravingSectionData> sections, bool invertHatch, double invertHatchOffset, Unit unit, bool excludeOutline, bool generateHatchData, bool onMarking)
        {
            int count = sections.Count;
            int[] isLayerGapModeList = new int[count];
            double[] layerGapList = new double[count];
            int[] noOfLayersList = new int[count];
            double[] zminList = new double[count];
            double[] zmaxList = new double[count];
            int[] colorR = new int[count];
            int[] colorG = new int[count];
            int[] colorB = new int[count];
            for (int i = 0; i < count; i++)
            {
                isLayerGapModeList[i] = sections[i].IsLayerGapMode ? 1 : 0;
                layerGapList[i] = sections[i].LayerGap;
                noOfLayersList[i] = sections[i].NoOfLayers;
                zminList[i] = sections[i].MinimumZ;
                zmaxList[i] = sections[i].MaximumZ;
                colorR[i] = sections[i].ColorR;
                colorG[i] = sections[i].ColorG;
                colorB[i] = sections[i].ColorB;
            }

            LayerOrder layerOrder = count > 0 ? sections[0].EngravingLayerOrder.LayerOrder : LayerOrder.Top_to_Bottom;
            IntPtr dataHolder = NativeMethods.OnGetEngravingDataHolder(isLayerGapModeList, layerGapList, noOfLayersList, zminList, zmaxList,
                invertHatch, invertHatchOffset, layerOrder == LayerOrder.Top_to_Bottom, count, colorR, colorG, colorB, unit, (int)layerOrder,
                excludeOutline, generateHatchData, onMarking);
            for (int i = 0; i < count; i++)
            {
                AddHatchPatterns(i, dataHolder, sections[i].HatchPatternList, unit);
            }

            return dataHolder;
        }

        /// <summary>
        /// Adds the section's line, offset and helix patterns to the engraving holder.
        /// </summary>
        public static void AddHatchPatterns(int sectionNo, IntPtr engravingDataHolder, Collection<HatchPattern> hatchPatterns, Unit unit)
        {
            foreach (HatchPattern pattern in hatchPatterns)
            {
                switch (pattern.Style)
                {
                    case HatchingStyle.Line:
                        var line = (HatchPatternLineWithIncrementalAngle)pattern;
                        NativeMethods.OnAddLineHatchingDataHolder(sectionNo, engravingDataHolder, line.Angle, line.IncrementalAngle, line.BaseX, line.BaseY,
                            line.BorderGap, line.Spacing, (int)line.BorderGapDirection, (int)line.LineStyle, line.WithOffset, (int)line.OffsetAlgorithm, (int)line.CornerStyle, unit);
                        break;
                    case HatchingStyle.Offset:
                        var offset = (HatchPatternOffset)pattern;
                        NativeMethods.OnAddOffsetFillHatchingDataHolder(sectionNo, engravingDataHolder, offset.OffsetGap, (int)offset.OffsetStyle,
                            (int)offset.OffsetAlgorithm, (int)offset.CornerStyle, unit);
                        break;
                    case HatchingStyle.Helix:
                        var helix = (HatchPatternHelix)pattern;
                        NativeMethods.OnAddHelixHatchingDataHolder(sectionNo, engravingDataHolder, helix.HelixGap, (int)helix.HelixStyle,
                            (int)helix.OffsetAlgorithm, (int)helix.CornerStyle, unit);
                        break;
                }
            }
        }

        public static void ClearSectionHatchList(int sectionNo, IntPtr engravingDataHolder)
        {
            NativeMethods.OnClearSectionHatchList(sectionNo, engravingDataHolder);
        }

        public static void ChangeEngravingSectionColor(IntPtr engravingDataHolder, int sectionNo, int colorR, int colorG, int colorB)
        {
            NativeMethods.OnChangeEngravedSectionColor(engravingDataHolder, sectionNo, colorR, colorG, colorB);
        }

        public static int GetEngravedShapeProperties(IntPtr dataHolder, double[] propertyList, int sizeOfProperties, Unit unit)
        {
            return NativeMethods.OnGetEngravedShapeProperties(dataHolder, propertyList, sizeOfProperties, unit);
        }

        public static int GetEngravedShapeSectionProperties(IntPtr dataHolder, int sectionId, double[] propertyList, int sizeOfProperties, Unit unit)
        {
            return NativeMethods.OnGetEngravedShapeSectionProperties(dataHolder, sectionId, propertyList, sizeOfProperties, unit);
        }

        public static int GetEngravedShapeLayerProperties(IntPtr dataHolder, int layerId, double[] propertyList, int sizeOfProperties, Unit unit)
        {
            return NativeMethods.OnGetEngravedShapeLayerProperties(dataHolder, layerId, propertyList, sizeOfProperties, unit);
        }

        /// <summary>
        /// Copies the layer's outline and hatch data out of the native holder.
        /// </summary>
        public static double[] GetEngravedLayer(IntPtr dataHolder, int layerNo, bool excludeBoundary, Unit unit)
        {
            int length;
            return ReadArray(NativeMethods.OnGetEngravedLayer(dataHolder, layerNo, excludeBoundary, out length, unit), length);
        }

        public static void FreeEngravingDataHolder(IntPtr dataHolder)
        {
            NativeMethods.FreeEngravingDataHolder(dataHolder);
        }

        public static void FreeProcessDataHolder(IntPtr dataHolder)
        {
            NativeMethods.FreeProcessDataHolder(dataHolder);
        }

        #endregion Engraving

        #region Surface Marking and Tool Path

        public static IntPtr GetSurfaceMarkingDataHolder(double[] pointList2D, bool isProjection, double xMin, double xMax, double yMin, double yMax, Unit unit, double breakDistance)
        {
            return NativeMethods.OnGetSurfaceMarkingDataHolder(pointList2D, isProjection, xMin, xMax, yMin, yMax, unit, breakDistance);
        }

        public static void OnGetSurfaceMarkingDataBoundingBox(IntPtr dataHolder, ref double xMin, ref double xMax, ref double yMin, ref double yMax, Unit unit)
        {
            NativeMethods.OnGetSurfaceMarkingDataBoundingBox(dataHolder, ref xMin, ref yMin, ref xMax, ref yMax, unit);
        }

        public static double[] GetSurfaceMarked3DLogo(IntPtr dataHolder, Unit unit)
        {
            int length;
            return ReadArray(NativeMethods.OnGetSurfaceMarkedLogo(dataHolder, out length, unit), length);
        }

        public static void SurfaceMarkingTotalTransformation(IntPtr dataHolder, double[] transformationMatrix, bool isSet)
        {
            NativeMethods.SurfaceMarkingTotalTransformation(dataHolder, transformationMatrix, isSet);
        }

        public static void SetProjectionAxisForSurfaceMarking(IntPtr dataHolder, double axisDirX, double axisDirY, double axisDirZ, double xDirX, double xDirY, double xDirZ)
        {
            NativeMethods.OnSetProjectionAxisForSurfaceMarking(dataHolder, axisDirX, axisDirY, axisDirZ, xDirX, xDirY, xDirZ);
        }

        public static void GetProjectionAxisParameters(IntPtr dataHolder, out double axisDirX, out double axisDirY, out double axisDirZ, out double xDirX, out double xDirY, out double xDirZ)
        {
            NativeMethods.OnGetProjectionAxisParameters(dataHolder, out axisDirX, out axisDirY, out axisDirZ, out xDirX, out xDirY, out xDirZ);
        }

        public static void SetKeystoneData(IntPtr dataHolder, double verticalRatio, double horizontalRatio)
        {
            NativeMethods.SetKeystoneData(dataHolder, verticalRatio, horizontalRatio);
        }

        public static void MoveSurfaceMarkingLogo(IntPtr dataHolder, double x, double y, Unit unit)
        {
            NativeMethods.OnMoveSurfaceMarkingLogo(dataHolder, x, y, unit);
        }

        public static void OnMoveSurfaceMarkingLogoInPixels(IntPtr dataHolder, double x, double y)
        {
            NativeMethods.OnMoveSurfaceMarkingLogoInPixels(dataHolder, x, y);
        }

        public static void ScaleSurfaceMarkingLogo(IntPtr dataHolder, double xFactor, double yFactor, LogoBasePoint basePoint)
        {
            NativeMethods.OnScaleSurfaceMarkingLogo(dataHolder, xFactor, yFactor, basePoint);
        }

        public static void RotateSurfaceMarkingLogo(IntPtr dataHolder, double angle, LogoBasePoint basePoint)
        {
            NativeMethods.OnRotateSurfaceMarkingLogo(dataHolder, angle, basePoint);
        }

        public static void FlipSurfaceMarkingLogoHorizontal(IntPtr dataHolder)
        {
            NativeMethods.OnFlipSurfaceMarkingLogoHorizontal(dataHolder);
        }

        public static void FlipSurfaceMarkingLogoVertical(IntPtr dataHolder)
        {
            NativeMethods.OnFlipSurfaceMarkingLogoVertical(dataHolder);
        }

        public static IntPtr CreateShapeIntersectorArray(IntPtr dataModel, IntPtr dataHolder)
        {
            return NativeMethods.OnCreateShapeIntersectorArray(dataModel, dataHolder);
        }

        public static void FreeShapeIntersectorArray(IntPtr shapeIntersectorArray)
        {
            NativeMethods.FreeShapeIntersectorArray(shapeIntersectorArray);
        }

        public static IntPtr GetToolPathDataHolder()
        {
            return NativeMethods.OnGetToolPathDataHolder();
        }

        public static double[] GetToolPathLineData(IntPtr dataHolder, Unit unit)
        {
            int length;
            return ReadArray(NativeMethods.OnGetToolPathLineData(dataHolder, out length, unit), length);
        }

        #endregion Surface Marking and Tool Path

        #region Private Methods

        /// <summary>
        /// Copies a shape id the native side returned and frees the native string.
        /// </summary>
        private static string ReadId(IntPtr idPtr)
        {
            string id = Marshal.PtrToStringAnsi(idPtr);
            NativeMethods.FreeString(idPtr);
            return id;
        }

        /// <summary>
        /// Copies an array of shape ids the native side returned and frees the native array.
        /// </summary>
        private static string[] ReadIds(IntPtr idArray, int count)
        {
            string[] ids = new string[count];
            for (int i = 0; i < count; i++)
            {
                ids[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(idArray, i * IntPtr.Size));
            }

            NativeMethods.FreeStringArray(idArray, count);
            return ids;
        }

        /// <summary>
        /// Copies a double array the native side returned and frees the native one.
        /// </summary>
        private static double[] ReadArray(IntPtr array, int length)
        {
            double[] values = new double[length];
            if (length > 0)
            {
                Marshal.Copy(array, values, 0, length);
            }

            NativeMethods.FreeArray(array);
            return values;
        }

        /// <summary>
        /// Wraps each model shape in the class of its type and adds it to the list. Ids of
        /// unknown types are skipped.
        /// </summary>
        private static Collection<Shape3D> AddShapes(IntPtr dataModel, string[] ids, Collection<Shape3D> shapeList)
        {
            foreach (string id in ids)
            {
                Shape3D shape = null;
                switch (Shape3D.GetShapeType(dataModel, id))
                {
                    case ShapeType.Box:
                        shape = new BoxShape3D(dataModel, id);
                        break;
                    case ShapeType.Cylinder:
                        shape = new CylinderShape3D(dataModel, id);
                        break;
                    case ShapeType.Sphere:
                        shape = new SphereShape3D(dataModel, id);
                        break;
                    case ShapeType.Cone:
                        shape = new ConeShape3D(dataModel, id);
                        break;
                    case ShapeType.CompoundShape:
                        shape = new CompoundShape3D(dataModel, id);
                        break;
                    case ShapeType.Mesh:
                        shape = new MeshShape3D(dataModel, id);
                        break;
                    case ShapeType.GeneralShape:
                        shape = new GeneralShape3D(dataModel, id);
                        break;
                    case ShapeType.TwoDExtrude:
                        shape = new TwoDExtrudeShape3D(dataModel, id);
                        break;
                }

                if (shape != null)
                {
                    shapeList.Add(shape);
                }
            }

            return shapeList;
        }

        private static BoundingBox NewBoundingBox(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            return new BoundingBox { MinX = xMin, MinY = yMin, MinZ = zMin, MaxX = xMax, MaxY = yMax, MaxZ = zMax };
        }

        #endregion Private Methods
    }
}
