/*
 * Declares the managed entry points into the native ThreeDEngine.dll library, which renders and
 * edits a 3D view. Nearly every import takes a window handle first, so the engine keys each
 * viewer's state by that handle; the Init variants receive the handle together with other native
 * pointers, and OnDestroy receives the data model and handle at the end. Callers reach the
 * engine's state only through raw IntPtr values, out and ref parameters, and delegates registered
 * as callbacks. Every import uses the C calling convention, so the caller clears the stack after
 * each call.
 */
namespace RALVELIO
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    #endregion

    #region NativeMethod Class

    /// <summary>
    /// Sealed with a private constructor, so it only holds static extern declarations; every member
    /// is internal, so only code in this assembly calls into the engine directly.
    /// </summary>
    public sealed class NativeMethods
    {
        /// <summary>
        /// The return is marshaled as a one-byte bool to match the native signature; without U1 the
        /// marshaler would read a four-byte Win32 BOOL and could take stray upper bytes as true.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool Init(IntPtr project3D, IntPtr wnd);

        /// <summary>
        /// The config struct goes by ref, so the engine gets a pointer to it; ViewerConfigurations
        /// must match the native layout field for field, or the engine reads misplaced values
        /// without any error.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool InitWithModelAndConfig(IntPtr project3D, IntPtr wnd, IntPtr dataModel, ref ViewerConfigurations config);

        /// <summary>
        /// Same as the variant above, but without a data model pointer; the configuration is still
        /// passed as a pointer to the managed struct.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool InitWithConfig(IntPtr project3D, IntPtr wnd, ref ViewerConfigurations config);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RedrawView(IntPtr wnd);

        /// <summary>
        /// No width or height is passed, so any new size must come from the window that the handle
        /// names.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ReSizeView(IntPtr wnd);

        /// <summary>
        /// MouseButtons marshals as its underlying 32-bit integer, so its flag values must match
        /// what the engine expects; modifierKeyCombination is a plain int whose encoding the caller
        /// chooses.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnMouseDown(IntPtr wnd, MouseButtons mouseButton, int clicks, int delta, int x, int y, int modifierKeyCombination);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnMouseUp(IntPtr wnd, MouseButtons mouseButton, int clicks, int delta, int x, int y, int modifierKeyCombination);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnMouseMove(IntPtr wnd, MouseButtons mouseButton, int clicks, int delta, int x, int y, int modifierKeyCombination);

        /// <summary>
        /// Unlike the down, up and move handlers, the wheel handler returns nothing, so a wheel
        /// event produces no result pointer.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnMouseWheel(IntPtr wnd, MouseButtons mouseButton, int clicks, int delta, int x, int y, int modifierKeyCombination);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void StopCurrentOperation(IntPtr wnd);

        /// <summary>
        /// Enum arguments travel as their underlying integer values, so the managed numbering of
        /// ViewingDirection, OperationMode, GridMode and VisualStyle must match the native enums
        /// exactly.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnViewDirections(IntPtr wnd, ViewingDirection direction);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnStartOperation(IntPtr wnd, OperationMode operationMode);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnActivateGrid(IntPtr wnd, GridMode gridMode);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDisplayVisualStyle(IntPtr wnd, VisualStyle style);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnZoomIn(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnZoomOut(IntPtr wnd);

        /// <summary>
        /// OnZoom takes a double directly, while OnZoomIn and OnZoomOut take no amount;
        /// OnGetZoomPercentage below reads the current value back.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnZoom(IntPtr wnd, double value);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern double OnGetZoomPercentage(IntPtr wnd);

        /// <summary>
        /// The delegate is marshaled to an unmanaged function pointer; the caller must keep a
        /// reference to it for as long as the engine may call back, because the garbage collector
        /// can reclaim an unrooted delegate. The delegate type's own calling convention governs the
        /// callback, independent of this import's Cdecl.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetSimulationStoppedEvent(IntPtr wnd, Delegate del);

        /// <summary>
        /// Same callback rules as the simulation-stopped registration: keep the delegate alive, and
        /// make its signature match the native callback.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetShapeSelectedEvent(IntPtr wnd, Delegate del);

        /// <summary>
        /// Another callback registration with the same lifetime and signature rules.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetZoomPercentageChangedEvent(IntPtr wnd, Delegate del);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnFitToScreen(IntPtr wnd);

        /// <summary>
        /// ZClippingType crosses as its integer value; the width and depth setters below take
        /// single-precision floats, not doubles.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetZClippingType(IntPtr wnd, ZClippingType type);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetZClippingWidth(IntPtr wnd, float width);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetZClippingDepth(IntPtr wnd, float depth);

        /// <summary>
        /// Returns the clipping type and also writes the current depth and width through the ref
        /// floats, so the caller must pass initialized float variables to receive them.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern ZClippingType OnGetZClippingType(IntPtr wnd, ref float depth, ref float width);

        /// <summary>
        /// The wireframe and shaded groups each come in three forms: all objects, the current
        /// selection, or one object named by its ID.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDisplayAllWireframe(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDisplaySelectedWireframe(IntPtr wnd);

        /// <summary>
        /// The explicit LPStr overrides CharSet.Unicode, so objectID is sent as a single-byte ANSI
        /// string; with best-fit mapping off, characters that have no ANSI equivalent are not
        /// swapped for look-alikes.
        /// </summary>
        [DllImport("ThreeDEngine.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern void OnDisplayWireframe(IntPtr wnd, [MarshalAs(UnmanagedType.LPStr)]string objectID);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDisplayAllShaded(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDisplaySelectedShaded(IntPtr wnd);

        /// <summary>
        /// Same string marshaling as OnDisplayWireframe: a single-byte ANSI object ID.
        /// </summary>
        [DllImport("ThreeDEngine.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern void OnDisplayShaded(IntPtr wnd, [MarshalAs(UnmanagedType.LPStr)]string objectID);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnUndo(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnRedo(IntPtr wnd);

        /// <summary>
        /// numberOfLevels is a plain int with no managed bound; GetUndoCount and GetRedoCount
        /// further down report how many levels are available.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnUndoMultiple(IntPtr wnd, int numberOfLevels);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnRedoMultiple(IntPtr wnd, int numberOfLevels);

        /// <summary>
        /// The object ID goes as an ANSI string, and multipleSelection as a one-byte bool; the flag
        /// chooses whether this selection adds to the current one.
        /// </summary>
        [DllImport("ThreeDEngine.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern void OnSelect(IntPtr wnd, [MarshalAs(UnmanagedType.LPStr)]string objectID, [MarshalAs(UnmanagedType.U1)]bool multipleSelection);

        /// <summary>
        /// The engine writes all three counts through the out parameters, so the caller does not
        /// need to initialize them.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GetSelectedFaceEdgeVertexCount(IntPtr wnd, out int faceCount, out int edgeCount, out int vertexCount);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetNoOfSelectedShapes(IntPtr wnd);

        /// <summary>
        /// Returns a native pointer and, through count, how many entries sit behind it; reading
        /// those entries with Marshal is left to the caller.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetSelectedObjectIDsOnly(IntPtr wnd, out int count);

        /// <summary>
        /// Same pointer-plus-count pattern, limited to selected shapes that are also visible.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetSelectedVisibleShapeIds(IntPtr wnd, out int count);

        /// <summary>
        /// Same pointer-plus-count pattern, where each entry pairs an ID with a name.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetSelectedObjectsIdNamePair(IntPtr wnd, out int count);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetDefaultLights(IntPtr wnd);

        /// <summary>
        /// ColorRgb is passed by value, so the struct is copied onto the native stack, and its
        /// layout must match the native color type.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetAmbientLight(IntPtr wnd, ColorRgb rgbColor);

        /// <summary>
        /// Another callback registration; the delegate must stay referenced for as long as the
        /// engine may call it.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetMaximumLightLimitOccuredEvent(IntPtr wnd, Delegate del);

        /// <summary>
        /// These four calls each switch the selection mode, with no argument; GetSelectionMode
        /// further down reads the current mode back.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetVerticesSelectionMode(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetFacesSelectionMode(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetEdgesSelectionMode(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetSelectionModeNeutral(IntPtr wnd);

        /// <summary>
        /// visibility is marshaled as a one-byte bool, like the other U1 flags in this class.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnViewMarkableBoundingBox(IntPtr wnd, [MarshalAs(UnmanagedType.U1)]bool visibility);

        /// <summary>
        /// Hands back the engine's data model as an opaque pointer; OnSetDataModel below swaps it
        /// for another pointer.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr OnGetDataModel(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetDataModel(IntPtr wnd, IntPtr dataModel);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowShape(IntPtr wnd, IntPtr shape);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnRedrawModel(IntPtr wnd);

        /// <summary>
        /// The argument order differs from most imports here: the data model comes first and the
        /// window handle second. Both are IntPtr, so swapping them still compiles and only fails at
        /// run time.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDestroy(IntPtr dataModel, IntPtr wnd);

        /// <summary>
        /// Returns an int where most commands here return nothing.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OnDeleteSelectedShapes(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnClearSelected(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSelectAll(IntPtr wnd);

        /// <summary>
        /// objectId goes as an ANSI string and visibility as a one-byte bool.
        /// </summary>
        [DllImport("ThreeDEngine.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern void OnSetVisibility(IntPtr wnd, [MarshalAs(UnmanagedType.LPStr)]string objectId, [MarshalAs(UnmanagedType.U1)]bool visibility);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnDrawGrid(IntPtr wnd);

        /// <summary>
        /// The axis is given as two 3D points passed as six separate doubles, in the order first
        /// point x, y, z, then second point x, y, z.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetObjectRotationAxisPoints(IntPtr wnd, double point1X, double point1Y, double point1Z, double point2X, double point2Y, double point2Z);

        /// <summary>
        /// Rotates the current selection by one double angle; the axis comes from
        /// OnSetObjectRotationAxisPoints or from the axis start and end setters further down.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RotateSelectedObjectsWithAngle(IntPtr wnd, double angle);

        /// <summary>
        /// dataHolder is an opaque native pointer that the caller obtains elsewhere; this class
        /// never creates one.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowProjectedShape(IntPtr wnd, IntPtr dataHolder);

        /// <summary>
        /// The pointer array is passed as a pointer to its first element, pinned for the duration
        /// of the call; the engine cannot know the array's length, so dataHolderCount must equal
        /// it.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShow2DSurfaceMarkingImage(IntPtr wnd, IntPtr[] dataHolderArray, int dataHolderCount, [MarshalAs(UnmanagedType.U1)]bool isBoundary);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnClear2DImageInLayer(IntPtr wnd);

        /// <summary>
        /// EngravedLayerVisibility crosses as its integer value; OnStopEngraveSimulation below
        /// takes only the window handle.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSimulateEngravedShape(IntPtr wnd, IntPtr dataHolder, EngravedLayerVisibility layertype);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnStopEngraveSimulation(IntPtr wnd);

        /// <summary>
        /// Shows one layer, chosen by layerIndex; the call after this one shows all layers,
        /// optionally animated.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowEngravedShapeLayer(IntPtr wnd, IntPtr dataHolder, int layerIndex, EngravedLayerVisibility layertype);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowEngravedShapeAllLayers(IntPtr wnd, IntPtr dataHolder, EngravedLayerVisibility layertype, [MarshalAs(UnmanagedType.U1)]bool animate);

        /// <summary>
        /// Restricts the all-layers display to one section; both sectionNo and layerIndex are plain
        /// ints with no managed range check.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowEngravedShapeAllLayersInSection(IntPtr wnd, IntPtr dataHolder, int sectionNo, EngravedLayerVisibility layertype, [MarshalAs(UnmanagedType.U1)]bool animate);

        /// <summary>
        /// The one-byte flag chooses whether a bounding box is drawn with the tool path.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnShowToolPath(IntPtr wnd, IntPtr dataHolder, [MarshalAs(UnmanagedType.U1)]bool showBoundingBox);

        /// <summary>
        /// Returns the view direction as a 3D vector, plus two move components, all through out
        /// doubles.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnGetViewerDirection(IntPtr wnd, out double directionX, out double directionY, out double directionZ, out double moveX, out double moveY);

        /// <summary>
        /// Returns, as a 3D vector, the direction in the scene that the screen's x axis points
        /// along.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnGetScreenXDirIn3D(IntPtr wnd, out double directionX, out double directionY, out double directionZ);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetRulerVisibility(IntPtr wnd, [MarshalAs(UnmanagedType.U1)]bool visibility);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ViewRotationWithRespectToOriginWithAngle(IntPtr wnd, double angle);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RemoveAll(IntPtr wnd);

        /// <summary>
        /// Counterparts of the selected-object queries above, for hidden objects; they use the same
        /// pointer-plus-count return.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetHiddenObjectsIdNamePair(IntPtr wnd, out int count);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetHiddenObjectIDsOnly(IntPtr wnd, out int count);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RotateSelectedPresentationObjectsWithAngle(IntPtr wnd, double angle);

        /// <summary>
        /// The int array is pinned and passed as a pointer to its first element; count comes back
        /// through the out parameter, alongside the returned pointer.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetSelectedFaces(IntPtr wnd, out int count, int[] faceIndexes);

        /// <summary>
        /// shapeID goes as an ANSI string, and count tells the engine how many entries of
        /// faceIndexes to read.
        /// </summary>
        [DllImport("ThreeDEngine.dll", BestFitMapping = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern IntPtr SetWrappingFacesFromIndexes(IntPtr wnd, IntPtr dataHolder, [MarshalAs(UnmanagedType.LPStr)]string shapeID, int[] faceIndexes, int count);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetEdgesToBeFilleted(IntPtr wnd, IntPtr dataHolder);

        /// <summary>
        /// The engine's return value is read directly as ObjectSelectionMode, so the enum's
        /// underlying type and values must match the native return type.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern ObjectSelectionMode GetSelectionMode(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetFacesToBeRevolved(IntPtr wnd, IntPtr dataHolder);

        /// <summary>
        /// Another callback registration; the delegate must stay referenced for as long as the
        /// engine holds it.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetExtrutionFaceDetectedEvent(IntPtr wnd, Delegate del);

        /// <summary>
        /// Returns a one-byte bool for a given data holder in this view.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IsLogoSelected(IntPtr wnd, IntPtr dataHolder);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ChangeMarkingVolumeType(IntPtr wnd, MarkingVolumeType type);

        /// <summary>
        /// Takes two window handles and returns an int.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetNewViewerForProcess(IntPtr wnd, IntPtr newWnd);

        /// <summary>
        /// The argument order here is data holder, flag, then window handle last. The flag uses
        /// UnmanagedType.Bool, a four-byte Win32 BOOL, unlike the one-byte U1 flags elsewhere, so
        /// the native parameter must be four bytes wide.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void OnSetSelection(IntPtr dataHolder, [MarshalAs(UnmanagedType.Bool)]bool selected, IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ShowField(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ClearAllLights(IntPtr wnd);

        /// <summary>
        /// The directional and spot lights take a target point and then a position point, each as
        /// three doubles, followed by a color passed by value.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetDirectionalLight(IntPtr wnd, double targetX, double targetY, double targetZ, double positionX, double positionY, double positionZ, ColorRgb rgbColor);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetSpotLight(IntPtr wnd, double targetX, double targetY, double targetZ, double positionX, double positionY, double positionZ, ColorRgb rgbColor);

        /// <summary>
        /// A point light takes only a position and a color, with no target.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetPointLight(IntPtr wnd, double positionX, double positionY, double positionZ, ColorRgb rgbColor);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RemoveProjectedShape(IntPtr wnd, IntPtr dataHolder);

        /// <summary>
        /// This flag is also marshaled as a four-byte BOOL, matching OnSetSelection rather than the
        /// one-byte U1 flags elsewhere.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ChangeLogoSelection(IntPtr wnd, IntPtr dataHolder, [MarshalAs(UnmanagedType.Bool)]bool select);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void DrawRuler(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RedrawAllViews(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetFaceToBeOriented(IntPtr wnd, IntPtr dataHolder);

        /// <summary>
        /// Passes the configuration by pointer, the same way the Init variants do, so the struct
        /// layout rules apply here too.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetConfiguration(IntPtr wnd, ref ViewerConfigurations config);

        /// <summary>
        /// Together with GetRedoCount, gives the number of levels available to OnUndoMultiple and
        /// OnRedoMultiple.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetUndoCount(IntPtr wnd);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetRedoCount(IntPtr wnd);

        /// <summary>
        /// The start and end setters each take one point as three doubles and return an opaque
        /// pointer.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr SetRotationAxisStartPoint(IntPtr wnd, double x, double y, double z);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr SetRotationAxisEndPoint(IntPtr wnd, double x, double y, double z);

        /// <summary>
        /// Returns ThreeDCore.OperationResult by value, so its managed layout must match the native
        /// return type.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern ThreeDCore.OperationResult SetExtrusionDistance(IntPtr wnd, double distance);

        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetAntialiasing(IntPtr wnd, [MarshalAs(UnmanagedType.U1)]bool value);

        /// <summary>
        /// Returns a native pointer to the capture; interpreting and releasing it is up to the
        /// caller.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetScreenCapture(IntPtr wnd);

        /// <summary>
        /// Memory allocated inside a native library belongs to that library's heap, so it goes back
        /// through an export like this one rather than Marshal.FreeHGlobal or FreeCoTaskMem.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FreeString(IntPtr value);

        /// <summary>
        /// Takes a single-precision float; no managed range check is applied before the call.
        /// </summary>
        [DllImport("ThreeDEngine.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetTransparency(IntPtr wnd, float transparencyValue);

        /// <summary>
        /// Keeps the class from being instantiated, since it holds only static declarations.
        /// </summary>
        private NativeMethods()
        {

        }
    }

    #endregion
}
