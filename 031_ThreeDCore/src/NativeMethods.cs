using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace ThreeDCore
{
    public sealed class NativeMethods
    {
        /// <summary>
        /// Set Project settings
        /// </summary>
        /// <param name="project3D">3D Project to be update</param>
        /// <param name="baseWidth">Base width of job</param>
        /// <param name="baseLength">Base length of job</param>
        /// <param name="zMin">Job zmin</param>
        /// <param name="zMax">Job zmax </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetProjectSettings(
            IntPtr project3D,
            double baseWidth,
            double baseLength,
            double zMin,
            double zMax,
            double kxTop,
            double kyTop,
            double kxBottom,
            double kyBottom,
            double maxSegmentationError);

        /// <summary>
        /// Call alignment operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to align bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnAlign(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call Common operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to common bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnCommon(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call cut operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to cut bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnCut(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call delete operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to delete bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnDelete(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call fillet operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to fillet bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnFillet(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call fuse operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to fuse bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnFuse(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call mirror operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to mirror bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnMirror(IntPtr dataModel, IntPtr dataHolder);
        /// <summary>
        /// Call modify operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to modify bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnModifyShape(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call move operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to move bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnMove(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call rotate operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to rotate bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnRotate(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Call scale operation
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to scale bounding box</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern OperationResult OnScale(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Create box shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">3D model</param>
        /// <param name="x">X coordnate</param>
        /// <param name="y">Y coordnate</param>
        /// <param name="z">Z coordnate</param>
        /// <param name="length">Boundingbox length</param>
        /// <param name="width">Boundingbox width</param>
        /// <param name="height">Boundingbox height</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateBox(string name, IntPtr dataModel, double x, double y, double z, double length, double width, double height);

        /// <summary>
        /// Create cone shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">3D model</param>
        /// <param name="x">X coordnate</param>
        /// <param name="y">Y coordnate</param>
        /// <param name="z">Z coordnate</param>
        /// <param name="baseRadius">bottom radius</param>
        /// <param name="topRadius">top radius</param>
        /// <param name="height">cone height</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateCone(string name, IntPtr dataModel, double x, double y, double z, double baseRadius, double topRadius, double height);

        /// <summary>
        /// Call cylinder shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">3D model</param>
        /// <param name="x">X coordnate</param>
        /// <param name="y">Y coordnate</param>
        /// <param name="z">Z coordnate</param>
        /// <param name="radius">Cylinder radius</param>
        /// <param name="height">Cylinder height</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateCylinder(string name, IntPtr dataModel, double x, double y, double z, double radius, double height);

        /// <summary>
        /// Call sphere shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">3D model</param>
        /// <param name="x">X coordnate</param>
        /// <param name="y">Y coordnate</param>
        /// <param name="z">Z coordnate</param>
        /// <param name="radius">Sphere radius</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateSphere(string name, IntPtr dataModel, double x, double y, double z, double radius);

        /// <summary>
        /// Call 2D Extruded shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">3D model</param>
        /// <param name="pointArray">Array of point x y coordinates of 2D shape</param>
        /// <param name="pointCount">no of elements in points x y coordinater array</param>
        /// <param name="extrudeHeight">Extruded height</param>
        /// <param name="baseX">X coordinate </param>
        /// <param name="baseY">Y coordinate</param>
        /// <param name="baseZ">Z coordinate</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreate2DExtrude(string name, IntPtr dataModel, double[] pointArray, int pointCount, double extrudeHeight, double baseX, double baseY, double baseZ);

        /// <summary>
        /// Call 2D Extruded shape operation
        /// </summary>
        /// <param name="name">Name of the shape</param>
        /// <param name="dataModel">data model for 3D project</param>
        /// <param name="polylineArray">polyline structor having polyline</param>
        /// <param name="polylineCount">No of elements in polyline</param>
        /// <param name="pointCountArray">point count array for every polyline</param>
        /// <param name="extrudeHeight">Extruded Height</param>
        /// <param name="baseX">X coordinate </param>
        /// <param name="baseY">Y coordinate</param>
        /// <param name="baseZ">Z coordinate</param>
        /// <returns>Operation Result</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreate2DCharacterExtrude(string name, IntPtr dataModel, IntPtr[] polylineArray, int polylineCount, int[] pointCountArray, double extrudeHeight, double baseX, double baseY, double baseZ);

        /// <summary>
        /// Get Toolpath For 3D Job
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Setting to create toolpath</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnCreateToolPath(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// On Do Engraving
        /// </summary>
        /// <param name="dataModel">data model for 3D project</param>
        /// <param name="dataHolder">Settings for engraving</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDoEngraving(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// On Update Engraving
        /// </summary>
        /// <param name="dataModel">data model for 3D project</param>
        /// <param name="dataHolder">Settings for engraving</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnUpdateEngraving(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Gets Shape Intersector Buffer
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">ataHolder for getting Angle for shape intersector</param>
        /// <returns>Intersector pointer</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateShapeIntersectorArray(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Gets surface Marking BoundingBox
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Holder for Surface marking </param>
        /// <param name="shapeIntersectorHolder">Holder for Surface marking </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDoSurfaceMarking(IntPtr dataModel, IntPtr dataHolder, IntPtr shapeIntersectorHolder);

        /// <summary>
        /// Project Boundary
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="dataHolder">Settings for engraving</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ProjectBoundary(IntPtr dataModel, IntPtr dataHolder);

        /// <summary>
        /// Gets bounding box of shape
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="shapeId">shape id</param>
        /// <param name="xMin">xmin</param>
        /// <param name="yMin">ymin</param>
        /// <param name="zMin">zmin</param>
        /// <param name="xMax">xmax</param> 
        /// <param name="yMax">ymax</param> 
        /// <param name="zMax">zmax</param> 
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern void OnGetboundingBox(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, ref double xMin, ref double yMin, ref double zMin, ref double xMax, ref double yMax, ref double zMax);

        /// <summary>
        /// Gets shape properties
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="shapeId">pointer to Shape ID</param>
        /// <param name="propertyList">properties list to hold shape properties</param>
        /// <param name="sizeOfPropertyList">size of property list</param>
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern void OnGetProperties(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, double[] propertyList, ref int sizeOfPropertyList);

        /// <summary>
        /// Get shape type
        /// </summary>
        /// <param name="dataModel">data model</param>
        /// <param name="shapeId">id of the shape</param>
        /// <returns> shape type</returns>
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern int OnGetShapeType(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId);

        /// <summary>
        /// Get shape Name
        /// </summary>
        /// <param name="dataModel">data model</param>
        /// <param name="shapeId">id of the shape</param>
        /// <returns> shape name</returns>
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern IntPtr OnGetNameOfShape(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId);

        /// <summary>
        /// Set shape Name
        /// </summary>
        /// <param name="dataModel">data model</param>
        /// <param name="shapeId">id pointer of the shape</param>
        /// <param name="name">shape name</param>
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern void OnSetNameOfShape(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, string name);

        /// <summary>
        /// Open IGES file and add shape to 3D model
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="fileName">Path of the IGES file</param>
        /// <param name="count">Count of number of shape</param>
        /// <param name="ratio">IGES Model Ratio</param>
        /// <param name="moveToOrigin">true to move the shape to origin</param>
        /// <returns>Pointer to BRep LayoutShape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnOpenIGESFile(IntPtr dataModel, string fileName, out int count, double ratio, [MarshalAs(UnmanagedType.U1)] bool moveToOrigin);

        /// <summary>
        /// Reads and calculates bounding box for IGES file
        /// </summary>
        /// <param name="fileName">Path of the IGES file</param>
        /// <param name="xMin">min x</param>
        /// <param name="yMin">min y</param>
        /// <param name="zMin">min z</param>
        /// <param name="xMax">max x</param> 
        /// <param name="yMax">max y</param> 
        /// <param name="zMax">max z</param> 
        /// <param name="unit">IGES unit</param>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ReadAndGetBoundingBoxForIGESFile(string fileName, ref double xMin, ref double yMin, ref double zMin, ref double xMax, ref double yMax, ref double zMax, Unit unit);

        /// <summary>
        /// Open STEP file and add shape to 3D model
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="fileName">Path of the STEP file</param>
        /// <param name="count">Count of number of shape</param>
        /// <param name="ratio">STEP Model Ratio</param>
        /// <param name="moveToOrigin">true to move the shape to origin</param>
        /// <returns>Pointer to BRep LayoutShape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnOpenSTEPFile(IntPtr dataModel, string fileName, out int count, double ratio, [MarshalAs(UnmanagedType.U1)] bool moveToOrigin);

        /// <summary>
        /// Reads and calculates bounding box for STEP file
        /// </summary>
        /// <param name="fileName">Path of the STEP file</param>
        /// <param name="xMin">min x</param>
        /// <param name="yMin">min y</param>
        /// <param name="zMin">min z</param>
        /// <param name="xMax">max x</param> 
        /// <param name="yMax">max y</param> 
        /// <param name="zMax">max z</param> 
        /// <param name="unit">STEP unit</param>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ReadAndGetBoundingBoxForSTEPFile(string fileName, ref double xMin, ref double yMin, ref double zMin, ref double xMax, ref double yMax, ref double zMax, Unit unit);
        
        /// <summary>
        /// Open STL file and add shape to 3D model
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="fileName">Path of the STL file</param>
        /// <param name="ratio">STL Model Ratio</param>
        /// <param name="moveToOrigin">true to move the shape to origin</param>
        /// <returns>Pointer to BRep LayoutShape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnOpenSTLFile(IntPtr dataModel, string fileName, double ratio, [MarshalAs(UnmanagedType.U1)] bool moveToOrigin);
        
        /// <summary>
        /// Reads and calculates bounding box for STL file
        /// </summary>
        /// <param name="fileName">Path of the STL file</param>
        /// <param name="xMin">min x</param>
        /// <param name="yMin">min y</param>
        /// <param name="zMin">min z</param>
        /// <param name="xMax">max x</param> 
        /// <param name="yMax">max y</param> 
        /// <param name="zMax">max z</param> 
        /// <param name="unit">STL unit</param>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ReadAndGetBoundingBoxForSTLFile(string fileName, ref double xMin, ref double yMin, ref double zMin, ref double xMax, ref double yMax, ref double zMax, Unit unit);

        /// <summary>
        /// Gets Rotation and translation of shapes
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="shapeId">Pointer of shape Id</param>
        /// <param name="transformationMatrix">transformation matrix to hold result of call</param>
        /// <param name="matrixSize">Size of transformation matrix</param>
        /// <returns>pointer to Move Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern IntPtr OnGetShapeTransformation(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, double[] transformationMatrix, int matrixSize);

        /// <summary>
        /// Apply shape transformation matrix
        /// </summary>
        /// <param name="dataModel">data model</param>
        /// <param name="shapeId">id pointer of the shape</param>
        /// <param name="transformationMatrix">original transformation matrix</param>
        /// <param name="matrixSize">Count of matrix ie,16</param>
        /// <param name="skipUndo">value true if we dont need the command to be added to undo stack</param>
        /// <returns>Pointer to shape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern IntPtr OnApplyShapeTransformation(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, double[] transformationMatrix, int matrixSize, [MarshalAs(UnmanagedType.U1)] bool skipUndo);

        /// <summary>
        /// Get Data Model for 3D Project
        /// </summary>
        /// <param name="project3D">3D Project</param>
        /// <returns>return data model for 3D project</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetNewDataModel(IntPtr project3D);

        /// <summary>
        /// Get Engraving Data holder for Engrave
        /// </summary>
        /// <param name="layerGap">Layergap for every section, list of layer gap</param>
        /// <param name="noOfLayers">No of layers list for every section</param>
        /// <param name="zmin">zmin of every section</param>
        /// <param name="zmax">zmax of every section</param>
        /// <param name="invertHatch">Invert Hatch flag</param>
        /// <param name="invertHatchOffset">Invert Hatch Offset</param>
        /// <param name="isTopToBottom">Start to engrave from top zmax</param>
        /// <param name="listSize">How many elements in engrave setting array</param>
        /// <param name="colorR">Red color for layers of section</param>
        /// <param name="colorG">Green color for layers of section</param>
        /// <param name="colorB">Blue color for layers of section</param>
        /// <param name="unit">Unit of engraving data</param>
        /// <param name= "excludeOutline">value true if we need to exclude outline while fetching engraved layer</param>
        /// <param name= "generateHatchData">Value holds whether to generate hatch data or not</param>
        /// <returns>Pointer to IntPtr of data holder for engraving</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetEngravingDataHolder(int[] isLayerGapModeList, double[] layerGapList, int[] noOfLayersList, double[] zminList, double[] zmaxList, [MarshalAs(UnmanagedType.U1)] bool invertHatch, double invertHatchOffset, [MarshalAs(UnmanagedType.U1)] bool isTopToBottom, int listSize, int[] colorR, int[] colorG, int[] colorB, Unit unit, int layerOrder, [MarshalAs(UnmanagedType.U1)] bool excludeOutline, [MarshalAs(UnmanagedType.U1)] bool generateHatchData, [MarshalAs(UnmanagedType.U1)] bool onMarking);

        /// <summary>
        /// Get Surface Marking Data holder for surface marking
        /// </summary>
        /// <param name="pointList2D">2D Points of original model</param>
        /// <param name="isProjection">dry runn for surfcae marking</param>
        /// <param name="xMin">xMin of original model</param>
        /// <param name="xMax">xMax of original model</param>
        /// <param name="yMin">yMin of original model</param>
        /// <param name="yMax">yMax of original model</param>
        /// <param name="unit">unit of surface marking</param>
        /// <param name="breakDistance">point break distance</param>
        /// <returns>return data holder for surface marking</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetSurfaceMarkingDataHolder(double[] pointList2D, [MarshalAs(UnmanagedType.U1)] bool isProjection, double xMin, double xMax, double yMin, double yMax, Unit unit, double breakDistance);

        /// <summary>
        /// Get Tool Path Data holder
        /// </summary>
        /// <returns>return data holder for tool path</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetToolPathDataHolder();

        /// <summary>
        /// Apply or reset translation and rotation for and from surface marking logo
        /// </summary>
        /// <param name="dataHolder">Data holder</param>
        /// <param name="transformationMatrix">transformation matrix</param>
        /// <param name="isSet">true to set, false to reset translation and rotation for and from surface marking logo</param>
        /// <returns>transformed logo buffer </returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr SurfaceMarkingTotalTransformation(IntPtr dataHolder, double[] transformationMatrix, [MarshalAs(UnmanagedType.U1)] bool isSet);

        /// <summary>
        /// Gets the surface marked logo
        /// </summary>
        /// <param name="dataHolder">Data Holder</param>
        /// <param name="arrayLength">Data Length</param>
        /// <param name="unit">Unit</param>
        /// <returns>pointer to the Surface marken logo</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetSurfaceMarkedLogo(IntPtr dataHolder, out int arrayLength, Unit unit);

        /// <summary>
        /// returns toolpath lines
        /// </summary>
        /// <param name="dataHolder">Data Holder</param>
        /// <param name="arrayLength">Data Length</param>
        /// <param name="unit">Unit</param>
        /// <returns>pointer to the toolpath line</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetToolPathLineData(IntPtr dataHolder, out int arrayLength, Unit unit);

        /// <summary>
        /// Gets an engraved layer
        /// </summary>
        /// <param name="dataHolder">Data Holder</param>
        /// <param name="layerNo">layer number</param>
        /// <param name="exculdeBoundary">to exclude boundary or not</param>
        /// <param name="arrayLength">Data Length</param>
        /// <param name="unit">Unit</param>
        /// <returns>row engravedlayer bytes</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetEngravedLayer(IntPtr dataHolder, int layerNo, [MarshalAs(UnmanagedType.U1)] bool exculdeBoundary, out int arrayLength, Unit unit);

        /// <summary>
        /// On set projection axis for surface marking
        /// </summary>
        /// <param name="dataHolder">Surface marking data</param>
        /// <param name="axisDirX">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="axisDirY">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="axisDirZ">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirX">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirY">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirZ">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetProjectionAxisForSurfaceMarking(IntPtr dataHolder, double axisDirX, double axisDirY, double axisDirZ, double xDirX, double xDirY, double xDirZ);

        /// <summary>
        /// On get projection axis parameters
        /// </summary>
        /// <param name="dataHolder">surface marking logo</param>
        /// <param name="axisDirX">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="axisDirY">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="axisDirZ">directional vector of horizontal axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirX">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirY">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        /// <param name="xDirZ">Directional vector of x axis used in plotter setup (the origin axis used in surface marking model) </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnGetProjectionAxisParameters(IntPtr dataHolder, out double axisDirX, out double axisDirY, out double axisDirZ, out double xDirX, out double xDirY, out double xDirZ);

        /// <summary>
        /// On move surface marking logo
        /// </summary>
        /// <param name="dataHolderr">Surface marking logo holder </param>
        /// <param name="x">delta x movement</param>
        /// <param name="y">delta y movement</param>
        /// <param name="unit">unit of the logo</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnMoveSurfaceMarkingLogo(IntPtr dataHolderr, double x, double y, Unit unit);

        /// <summary>
        /// On scale surface marking logo
        /// </summary>
        /// <param name="dataHolder">Surface marking logo holder </param>
        /// <param name="xFactor">scale factor in x</param>
        /// <param name="yFactor">scale factor in y</param>
        /// <param name="basePoint">holds the current basepoint for scalling</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnScaleSurfaceMarkingLogo(IntPtr dataHolder, double xFactor, double yFactor, LogoBasePoint basePoint);

        /// <summary>
        /// On rotate surface marking logo
        /// </summary>
        /// <param name="dataHolder">Surface marking logo holder </param>
        /// <param name="angle">rotation angle</param>
        /// <param name="basePoint">holds the current basepoint for rotation</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnRotateSurfaceMarkingLogo(IntPtr dataHolder, double angle, LogoBasePoint basePoint);

        /// <summary>
        /// On flip surface marking logo in horizontal
        /// </summary>
        /// <param name="dataHolder">Surface marking logo holder </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnFlipSurfaceMarkingLogoHorizontal(IntPtr dataHolder);

        /// <summary>
        /// On flip surface marking logo in vertical
        /// </summary>
        /// <param name="dataHolder">Surface marking logo holder </param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnFlipSurfaceMarkingLogoVertical(IntPtr dataHolder);

        /// <summary>
        /// To Change Engraved section log color
        /// </summary>
        /// <param name="engravedataHolder">Data holder for engrave</param>
        /// <param name="sectionNo">Engraved section no</param>
        /// <param name="colorR">Color red</param>
        /// <param name="colorG">color green</param>
        /// <param name="colorB">Color Blue</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnChangeEngravedSectionColor(IntPtr engravedataHolder, int sectionNo, int colorR, int colorG, int colorB);
 
        /// <summary>
        /// To get the no of engraving layers per section list
        /// </summary>
        /// <param name="dataHolder">data holder for engraving</param>
        /// <param name="noOfLayersperSection">no of layers per section to hold the list</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnGetEngravingNoOfLayersPerSection(IntPtr dataHolder, int[] noOfLayersperSection);

        /// <summary>
        /// Gets No Of Section
        /// </summary>
        /// <param name="dataHolder">data Holder for Engraving</param>
        /// <returns>No of Section</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OnGetNumberOfSections(IntPtr dataHolder);

        /// <summary>
        /// Clear Section Hatch List
        /// </summary>
        /// <param name="sectionNo">section no</param>
        /// <param name="engravingdataHolder">engraving data Holder</param> 
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnClearSectionHatchList(int sectionNo, IntPtr engravingdataHolder);

        /// <summary>
        /// On adding line Hatching 
        /// </summary>
        /// <param name="engravingdataHolder">engraving data holder</param>
        /// <param name="angleVal">angle of hatch</param>
        /// <param name="spaceValue">space between two hatch line</param>
        /// <param name="borderGapDirection">direction in which spacing should be done</param>
        /// <param name="styleType">style type of hatching, InOut or Inward</param>
        /// <param name="withOffset">should only be true when style type is inward or inout</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnAddLineHatchingDataHolder(int sectionNo, IntPtr engravingdataHolder, double angleVal, double incrementalAngle, double baseXVal, double baseYVal, double sfMargin, double spaceValue, int borderGapDirection, int styleType, [MarshalAs(UnmanagedType.U1)] bool withOffset, int algorithm, int cornerStyle, Unit unit);

        /// <summary>
        /// On adding Offset Fill Hatching 
        /// </summary>
        /// <param name="engravingdataHolder">engraving data holder</param>
        /// <param name="offSetGap">offset gap</param>
        /// <param name="direction">direction, In or Out</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnAddOffsetFillHatchingDataHolder(int sectionNo, IntPtr engravingdataHolder, double offSetGap, int direction, int algorithm, int cornerStyle, Unit unit);

        /// <summary>
        /// On adding Helix Hatching 
        /// </summary>
        /// <param name="engravingdataHolder">engraving data holder</param>
        /// <param name="helixGap">helix gap</param>
        /// <param name="helixStyle">style value (inward, outward , inout)</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnAddHelixHatchingDataHolder(int sectionNo, IntPtr engravingdataHolder, double helixGap, int helixStyle, int algorithm, int cornerStyle, Unit unit);

        /// <summary>
        /// On adding Offset In Out Hatching 
        /// </summary>
        /// <param name="engravingdataHolder">engraving data holder</param>
        /// <param name="inWardGap">inward gap</param>
        /// <param name="inWardCount">no of inward layers</param>
        /// <param name="outWardGap">outward gap</param>
        /// <param name="outWardCount">no of outward layers</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnAddOffsetInOutHatchingDataHolder(int sectionNo, IntPtr engravingdataHolder, double inWardGap, int inWardCount, int outWardCount, double outWardGap, int algorithm, int cornerStyle, Unit unit);

        /// <summary>
        /// Gets Shape Present in 3D model
        /// </summary>
        /// <param name="wnd">3D model</param>
        /// <param name="count">no of shapes in 3D model</param>
        /// <returns>list of pointer all shapes</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetObjects(IntPtr wnd, out int count);

        /// <summary>
        /// Gets Scale Data Holder
        /// </summary>
        /// <param name="scaleX">Scale in X</param> 
        /// <param name="scaleY">Scale in Y</param> 
        /// <param name="scaleZ">Scale in Z</param> 
        /// <param name="basePoint">Centre , BottomLeft , Origin</param>
        /// <returns>Pointer to Scale Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetScaleDataHolder(double scaleX, double scaleY, double scaleZ, int basePoint);

        /// <summary>
        /// Add shape ID to holder
        /// </summary>
        /// <param name="dataHolder">Pointer to DataHolder</param>
        /// <param name="id">Pointer to shape ID</param>
        [
          DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)
        ]
        internal static extern void OnAddShapeIdToHolder(IntPtr dataHolder, [MarshalAs(UnmanagedType.LPStr)] string id);
        
        /// <summary>
        /// Pass the shape list to data holder 
        /// </summary>
        /// <param name="dataHolder">Data holder for operation</param>
        /// <param name="shapeIds">ids of the shapes to process</param>
        /// <param name="count">number of shape ids</param>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern void OnSetShapeIdsToProcess(IntPtr dataHolder, String[] shapeIds, int count);

        /// <summary>
        /// Get Move Data Holder
        /// </summary>
        /// <param name="xMovement">X Movement</param> 
        /// <param name="yMovement">Y Movement</param> 
        /// <param name="zMovement">Z Movement</param> 
        /// <param name="unit">Unit of Movement</param> 
        /// <returns>Pointer to Move Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetMoveDataHolder(double xMovement, double yMovement, double zMovement, Unit unit);

        /// <summary>
        /// Get Move To Origin Data Holder
        /// </summary>
        /// <param name="basepoint">base point</param>
        /// <returns>Pointer to Move To Origin Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetMoveToOriginDataHolder(int basepoint);

        /// <summary>
        /// Get Operation Data Holder
        /// </summary>
        /// <returns>Pointer to Operation Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetOperationDataHolder();

        /// <summary>
        /// Get Rotate Data Holder
        /// </summary>
        /// <param name="axis">Angle Axis</param> 
        /// <param name="angle">Rotation Angle</param> 
        /// <returns>Rotate Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetRotationDataHolder(Axis axis, double angle);

        /// <summary>
        /// Get Align Data Holder
        /// </summary>
        /// <param name="alignmentType">Alignment Info</param> 
        /// <returns>Align Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetAlignDataHolder(int alignmentType);

        /// <summary>
        /// Get Rpotate Data Holder for arbitrary axis
        /// </summary>
        /// <param name="x">X coordinate</param> 
        /// <param name="y">Y coordinate</param> 
        /// <param name="z">Z coordinate</param> 
        /// <param name="i">i direction vector</param> 
        /// <param name="j">j direction vector</param> 
        /// <param name="k">orientation</param> 
        /// <param name="angle">Rotation angle</param> 
        /// <param name="unit">Unit of operation</param> 
        /// <returns>Rotation Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetRotationDataHolderForArbitraryAxis(double x, double y, double z, double i, double j, double k, double angle, Unit unit);
 
        /// <summary>
        /// Get Mirror Data Holder
        /// </summary>
        /// <param name="axis">Mirror axis</param> 
        /// <param name="x">X coordinate</param> 
        /// <param name="y">Y coordinate</param> 
        /// <param name="z">Z coordinate</param> 
        /// <param name="i">i axis</param> 
        /// <param name="j">j axis</param> 
        /// <param name="k">k axis</param> 
        /// <param name="keepOriginal">true to keep original copy</param> 
        /// <param name="unit">Mirror unit</param> 
        /// <returns>Mirror Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetMirrorDataHolder(Axis axis, double x, double y, double z, double i, double j, double k, [MarshalAs(UnmanagedType.U1)] bool keepOriginal, Unit unit);

        /// <summary>
        /// Get Fillet Data Holder
        /// </summary>
        /// <param name="radius">Fillet Radius</param> 
        /// <param name="unit">Fillet Unit</param> 
        /// <returns>Fillet Data Holder</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetFilletDataHolder(double radius, Unit unit);

        /// <summary>
        /// Set Callback function for ShapeListChanged event
        /// </summary>
        /// <param name="dataModel">3D Model</param>
        /// <param name="del">call back function</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetShapeListChangedEvent(IntPtr dataModel, Delegate del);

        /// <summary>
        /// Set Call back function for ID Changed event
        /// </summary>
        /// <param name="dataModel">3D Model</param>
        /// <param name="del">call back function</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetIdChangedEvent(IntPtr dataModel, Delegate del);

        /// <summary>
        /// gets bounding box
        /// </summary>
        /// <param name="dataModel">data model pointer</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        internal static extern void OnGetBoundingBox(IntPtr dataModel, string[] objectIds, int objectCount, ref double xMin, ref double yMin, ref double zMin, ref double xMax, ref double yMax, ref double zMax);

        /// <summary>
        /// Sets project Unit for 3D 
        /// </summary>
        /// <param name="project3D">pointer to 3d project</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetProjectUnit(IntPtr project3D, int unit);

        /// <summary>
        /// Gets project Unit for 3D 
        /// </summary>
        /// <param name="project3D">pointer to 3d project</param>
        /// <returns>returns project 3D unit</returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Unit OnGetProjectUnit(IntPtr project3D);

        /// <summary>
        /// Sets 3D Model Unit
        /// </summary>
        /// <param name="project3D">pointer to 3d project</param>
        /// <param name="unit">new unit to be set to the 3D Model</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSet3DModelUnit(IntPtr project3D, int unit);

        /// <summary>
        /// Gets 3D Model Unit
        /// </summary>
        /// <param name="model3D">pointer to 3d Model</param>
        /// <returns>returns unit of 3d Model </returns>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Unit OnGet3DModelUnit(IntPtr model3D);

        /// <summary>
        /// Save 3D model to file
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="fileName">FIle path</param>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSave(IntPtr dataModel, string fileName);

        /// <summary>
        /// Open 3D model from file
        /// </summary>
        /// <param name="project3D">3D Project</param>
        /// <param name="fileName">FIle path</param>
        /// <returns>Read 3D Model</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnOpen(IntPtr project3D, string fileName);

        /// <summary>
        /// Gets buffer of Native BRep shape for a shape in the 3D model
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="shapeId">Pointer of the shapeId</param>
        /// <param name="count">Size of the buffer</param>
        /// <returns>buffer pointer</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern IntPtr OnGetBrepShapeBuffer(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, out int count);

        /// <summary>
        /// Gets buffer of Native Mesh shape for a shape in 3D model
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="shapeId">Pointer of the shapeId</param>
        /// <param name="count">Size of the buffer</param>
        /// <returns>buffer pointer</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, BestFitMapping = false)]
        internal static extern IntPtr OnGetMeshShapeBuffer(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, out int count);

        /// <summary>
        /// Create shape from given breo shape buffer
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="brepBuffer">A byte array buffer of the 3D Shape</param>
        /// <param name="sizeOfBuffer">Size of the buffer</param>
        /// <returns>Pointer of the created shape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateBrepShapeFromBuffer(IntPtr dataModel, byte[] brepBuffer, int sizeOfBuffer);

        /// <summary>
        /// Create shape from given Mesh shape buffer
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="meshBuffer">A buffer of the Stl triangles</param>
        /// <param name="sizeOfBuffer">Size of the buffer</param>
        /// <returns>Pointer of the created shape</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnCreateMeshShapeFromBuffer(IntPtr dataModel, double[] meshBuffer, int sizeOfBuffer);

        /// <summary>
        /// Create and add STL shape from given STL buffer
        /// </summary>
        /// <param name="dataModel">3D model</param>
        /// <param name="bufferOfAllMeshes">A buffer of all the Stl triangles</param>
        /// <param name="count">Count of the buffers</param>
        /// <returns>Whether success or failure</returns>
        [DllImport("ThreeDEngine.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr SetStlToListFromBuffer(IntPtr dataModel, double[] bufferOfAllMeshes, int count);

        /// <summary>
        /// Gets shape modify data holder
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetShapeModifyDataHolder(double[] propertyList, int sizeOfPropertyList, Unit unit);

        /// <summary>
        /// Free the memory allocated at ThreeDMain
        /// </summary>
        /// <param name="ptr">Pointer of the allocated memory</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnFreeMemory(IntPtr ptr);

        /// <summary>
        /// Free Array
        /// </summary>
        /// <param name="ptr">array</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FreeArray(IntPtr ptr);

        /// <summary>
        /// Free Operation Data Holder
        /// </summary>
        /// <param name="value">Value to be freed</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FreeOperationDataHolder(IntPtr value);

        /// <summary>
        /// Free Process Data Holder
        /// </summary>
        /// <param name="value">Value to be freed</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FreeProcessDataHolder(IntPtr value);

        /// <summary>
        /// Free Engraving Data Holder
        /// </summary>
        /// <param name="value">Value to be freed</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void FreeEngravingDataHolder(IntPtr value);

		/// <summary>
		/// Start a new command
		/// </summary>
		/// <param name="dataModel">data model</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void NewCommand(IntPtr dataModel);

		/// <summary>
		/// Call commit for last command added
		/// </summary>
		/// <param name="dataModel">data model</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void CommitCommand(IntPtr dataModel);

		/// <summary>
		/// Abort if last undone command not committed
		/// </summary>
		/// <param name="dataModel">data model</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void AbortCommand(IntPtr dataModel);

		/// <summary>
		/// Gets Extrution Data holder
		/// </summary>
		/// <param name="height">height to extrude along the arbitrary axis</param>
		/// <param name="unit">unit of extrusion</param>
		/// <returns>extrution Datathat value to execute</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr GetExtrutionDataHolder(double height, Unit unit);

		/// <summary>
		/// Extrude
		/// </summary>
		/// <param name="dataModel">data model</param>
		/// <param name="dataHolder">data holder that holds all the arguments</param>
		/// <returns>extruded resulted shape</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern OperationResult Extrude(IntPtr dataModel, IntPtr dataHolder);

		/// <summary>
		/// Gets Revolve Data holder
		/// </summary>
		/// <param name="x">Axis x coordinate</param>
		/// <param name="y">Axis y coordinate</param>
		/// <param name="z">Axis z coordinate</param>
		/// <param name="i">Axis i direction vector</param>
		/// <param name="j">Axis j direction vector</param>
		/// <param name="k">Axis k direction vector</param>
		/// <param name="angle">angle to revolve</param>
		/// <param name="unit">unit of revolution</param>
		/// <returns>revolve Data that value to execute</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr GetRevolveDataHolderWithArbitraryAxis(double x, double y, double z, double i, double j, double k, double angle, Unit unit);

		/// <summary>
		/// Gets Revolve Data holder
		/// </summary>
		/// <param name="axis">Revolution axis</param>
		/// <param name="angle">angle to revolve</param>
		/// <returns>revolve Data that value to execute</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr GetRevolveDataHolder(Axis axis, double angle);

		/// <summary>
		/// Revolve the 3D model
		/// </summary>
		/// <param name="dataModel">3d model data</param>
		/// <param name="dataHolder">holder for model</param>
		/// <returns>resulted shape after revolve</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern OperationResult Revolve(IntPtr dataModel, IntPtr dataHolder);

		/// <summary>
		/// Free String
		/// </summary>
		/// <param name="value">String to be freed</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void FreeString(IntPtr value);

		/// <summary>
		/// Free String Array
		/// </summary>
		/// <param name="value">String to be freed</param>
		/// <param name="count">size of the string array</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void FreeStringArray(IntPtr value, int count);

		/// <summary>
		/// Gets engraved data properties from engraving data holder
		/// </summary>
		/// <param name="dataHolder">engraving data holder</param>
		/// <param name="propertyList">properties list to hold engraving data properties</param>
		/// <param name="sizeOfProperties">size of the list</param>
		/// <param name="unit">unit of engraving</param>
		/// <returns>size of the list written</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int OnGetEngravedShapeProperties(IntPtr dataHolder, double[] propertyList, int sizeOfProperties, Unit unit);

		/// <summary>
		/// Gets engraved section properties from engraving data holder
		/// </summary>
		/// <param name="dataHolder">engraving data holder</param>
		/// <param name="sectionId">section id</param>
		/// <param name="sectionPropertyList">section properties list to hold engraving data properties</param>
		/// <param name="sizeOfsectionProperties">size of the section list</param>
		/// <param name="unit">unit of engraving</param>
		/// <returns>size of the list written</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int OnGetEngravedShapeSectionProperties(IntPtr dataHolder, int sectionId, double[] sectionPropertyList, int sizeOfsectionProperties, Unit unit);


		/// <summary>
		/// Gets engraved layer properties from engraving data holder
		/// </summary>
		/// <param name="dataHolder">engraving data holder</param>
		/// <param name="layerId">layer id</param>
		/// <param name="layerPropertyList">layer properties list to hold engraving data properties</param>
		/// <param name="sizeOfLayerProperties">size of the layer list</param>
		/// <param name="unit">unit of engraving</param>
		/// <returns>size of the list written</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OnGetEngravedShapeLayerProperties(IntPtr dataHolder, int layerId, double[] layerPropertyList, int sizeOfLayerProperties, Unit unit);

		/// <summary>
		/// Create And get 3D Project
		/// </summary>
		/// <returns>returns newly created and initialized 3D project</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr Init3DProject();

		/// <summary>
		/// Orient Face
		/// </summary>
		/// <param name="dataModel">3D model containing face</param>
		/// <param name="dataHolder">holder with face orient data</param>
		/// <returns>face orient result</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern OperationResult FaceOrient(IntPtr dataModel, IntPtr dataHolder);

		/// <summary>
		/// Gets Face Orient Data holder
		/// </summary>
		/// <param name="axis">Orient axis</param>
		/// <param name="unit">unit of operation</param>
		/// <returns>Face Orient Data that value to execute</returns>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr GetFaceOrientDataHolder(Axis axis, Unit unit);

        /// <summary>
        /// To move the surface marking logo in pixel
        /// </summary>
        /// <param name="dataHolder">pointer to surface marking logo holder</param>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnMoveSurfaceMarkingLogoInPixels(IntPtr dataHolder, double x, double y);
		
		/// <summary>
		/// Free Data Model for 3D Project ( call close after done operating with project)
		/// </summary>
		/// <param name="value">data model that has to be cleared</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void FreeDataModel(IntPtr value, IntPtr project);

		/// <summary>
		/// Closes the 3D project handle that Init3DProject returned. The summary on FreeDataModel
		/// tells callers to close the project once they have finished working with it, which
		/// suggests the data models are freed first against the same project and CloseThreeDProject
		/// comes after. The project3D pointer should not be passed to any other call once it has
		/// been closed.
		/// </summary>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void CloseThreeDProject(IntPtr project3D);

		/// <summary>
		/// Free Shape Intersector Array
		/// </summary>
		/// <param name="value">pointer to free</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void FreeShapeIntersectorArray(IntPtr value);

		/// <summary>
		/// Gets the surface marking data bounding box
		/// </summary>
		/// <param name="dataHolder">surface marking data holder containing all the surface marking logo shapes</param>
		/// <param name="llcX">pointer to x coordinate of lower left corner of the logo bounding box</param>
		/// <param name="llcY">pointer to y coordinate of lower left corner of the logo bounding box</param>
		/// <param name="urcX">pointer to x coordinate of upper right corner of the logo bounding box</param>
		/// <param name="urcY">pointer to y coordinate of upper right corner of the logo bounding box</param>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void OnGetSurfaceMarkingDataBoundingBox(IntPtr dataHolder, ref double llcX, ref double llcY, ref double urcX, ref double urcY, Unit unit);

		/// <summary>
		/// Sets keystone data
		/// </summary>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void SetKeystoneData(IntPtr dataHolder, double verticalRatio, double horizontalRatio);
		
		/// <summary>
		/// Copies the base polylines of an extruded shape into buffers that the caller supplies.
		/// basePolylineArray and pointCountArray must each hold polylineCount entries. Each IntPtr
		/// in basePolylineArray must point to memory large enough for the number of points given at
		/// the same index in pointCountArray. The usual way to get those sizes is to call
		/// GetBasePolylineLengthArrayOfExtrude first. The shape id is passed as LPStr here, but
		/// unlike the other shape id imports this one does not set BestFitMapping to false.
		/// </summary>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void GetBasePolylineOfExtrude(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, IntPtr[] basePolylineArray, int[] pointCountArray, int polylineCount);

		/// <summary>
		/// Fills polylineLengthArray with one length for each of the extruded shape's base
		/// polylines, so the managed array must have room for polylineCount integers. Call this
		/// before GetBasePolylineOfExtrude so that the point buffers handed to that call can be
		/// allocated at the right size.
		/// </summary>
		[DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void GetBasePolylineLengthArrayOfExtrude(IntPtr dataModel, [MarshalAs(UnmanagedType.LPStr)] string shapeId, int[] polylineLengthArray, int polylineCount);

        /// <summary>
        /// The private constructor stops instances from being created. Every member is a static
        /// extern, so there is no instance state to construct.
        /// </summary>
        private NativeMethods()
        {
        }
    }
}
