namespace ScanMaster.NewStructure
{
    /// <summary>
    /// Holds the commands that are exposed by the top level toolbars and menus of the application.
    /// </summary>
    public static class Commands
    {
        // SolidEditing
        #region SolidEditing
        public const string SolidEditingCut = "SolidEditing.Cut";
        /// <summary>
        /// These string values are the command identifiers, so renaming a constant is safe but
        /// changing a string breaks every place that matches on the old text.
        /// </summary>
        public const string SolidEditingFuse = "SolidEditing.Fuse";
        public const string SolidEditingCommon = "SolidEditing.Common";
        #endregion

        // Transformations
        #region Transformations
        public const string TransformationsRotate = "Transformations.Rotate";
        /// <summary>
        /// The OnCanvas variants are separate identifiers from the dialog-based Rotate and Move, so
        /// each needs its own binding.
        /// </summary>
        public const string TransformationsRotateOnCanvas = "Transformations.RotateOnCanvas";
        public const string TransformationsScale = "Transformations.Scale";
        public const string TransformationsMirror = "Transformations.Mirror";
        public const string TransformationsMove = "Transformations.Move";
        public const string TransformationsMoveOnCanvas = "Transformations.MoveOnCanvas";
        public const string TransformationsMoveToOrigin = "Transformations.MoveToOrigin";
        /// <summary>
        /// Sub-commands extend the parent identifier with a dot, so "Transformations.MoveToOrigin"
        /// is a prefix of each of the seven centre variants.
        /// </summary>
        public const string TransformationsMoveToOriginCenterOfBoundingBox = "Transformations.MoveToOrigin.CenterOfBoundingBox";
        public const string TransformationsMoveToOriginCenterOfFront = "Transformations.MoveToOrigin.CenterOfFront";
        public const string TransformationsMoveToOriginCenterOfLeft = "Transformations.MoveToOrigin.CenterOfLeft";
        public const string TransformationsMoveToOriginCenterOfRight = "Transformations.MoveToOrigin.CenterOfRight";
        public const string TransformationsMoveToOriginCenterOfBack = "Transformations.MoveToOrigin.CenterOfBack";
        public const string TransformationsMoveToOriginCenterOfTop = "Transformations.MoveToOrigin.CenterOfTop";
        public const string TransformationsMoveToOriginCenterOfBottom = "Transformations.MoveToOrigin.CenterOfBottom";
        public const string TransformationsAligning = "Transformations.Aligning";
        /// <summary>
        /// Each alignment target is its own identifier under the "Transformations.Aligning" prefix.
        /// </summary>
        public const string TransformationsAligningTop = "Transformations.Aligning.Top";
        public const string TransformationsAligningBottom = "Transformations.Aligning.Bottom";
        public const string TransformationsAligningLeft = "Transformations.Aligning.Left";
        public const string TransformationsAligningRight = "Transformations.Aligning.Right";
        public const string TransformationsAligningFront = "Transformations.Aligning.Front";
        public const string TransformationsAligningBack = "Transformations.Aligning.Back";
        public const string TransformationsAligningCenterX = "Transformations.Aligning.CenterX";
        public const string TransformationsAligningCenterY = "Transformations.Aligning.CenterY";
        public const string TransformationsAligningCenterZ = "Transformations.Aligning.CenterZ";

        public const string TransformationsFaceOrientedAlignment = "Transformations.FaceOrientedAlignment";
        #endregion

        // SolidOperations
        #region SolidOperations
        public const string SolidOperationsFaceRevolve = "SolidOperations.FaceRevolve";
        public const string SolidOperationsFaceExtrusion = "SolidOperations.FaceExtrusion";
        public const string SolidOperationsFillet = "SolidOperations.Fillet";
        public const string SolidOperationsSelectionMode = "SolidOperations.SelectionMode";
        /// <summary>
        /// The four selection-mode values share the "SolidOperations.SelectionMode" prefix with
        /// their parent command.
        /// </summary>
        public const string SolidOperationsSelectionModeVertices = "SolidOperations.SelectionMode.Vertices";
        public const string SolidOperationsSelectionModeEdges = "SolidOperations.SelectionMode.Edges";
        public const string SolidOperationsSelectionModeFaces = "SolidOperations.SelectionMode.Faces";
        public const string SolidOperationsSelectionModeNeutral = "SolidOperations.SelectionMode.Neutral";
        #endregion

        // ThreeDModel
        #region ThreeDModel
        public const string ThreeDModelLighting = "ThreeDModel.Lighting";
        #endregion

        // Primitives
        #region Primitives
        public const string PrimitivesBox = "Primitives.Box";
        public const string PrimitivesCylinder = "Primitives.Cylinder";
        public const string PrimitivesCone = "Primitives.Cone";
        public const string PrimitivesSphere = "Primitives.Sphere";
        #endregion

        // ViewSurfaceMarkingObjects
        #region ViewSurfaceMarkingObjects
        public const string ViewSurfaceMarkingObjectsShapeAndMappedImage = "View.SurfacemarkingObjects.ShapeAndMappedImage";
        public const string ViewSurfaceMarkingObjectsShapeAndBoundingBox = "View.SurfacemarkingObjects.ShapeAndBoundingBox";
        public const string ViewSurfaceMarkingObjectsMappedImageOnly = "View.SurfacemarkingObjects.MappedImageOnly";
        #endregion

        // SurfaceMarking
        #region SurfaceMarking
        public const string SurfaceMarkingAdd2DImage = "SurfaceMarking.Add2DImage";
        public const string SurfaceMarkingApply = "SurfaceMarking.Apply";
        #endregion

        // View
        #region ViewEngravedObjects
        public const string ViewEngravedObjectsBoundaryOnly = "View.EngravedObjects.BoundaryOnly";
        public const string ViewEngravedObjectsHatchOnly = "View.EngravedObjects.HatchOnly";
        public const string ViewEngravedObjectsBoundaryAndHatch= "View.EngravedObjects.BoundaryAndHatch";
        #endregion

        // EngravingSimulation
        #region EngravingSimulation
        public const string EngravingSimulationStart = "EngravingSimulation.Start";
        public const string EngravingSimulationStop = "EngravingSimulation.Stop";
        #endregion

        // BasicElements
        #region BasicElements
        public const string BasicElementsTwoDImage = "BasicElements.TwoDImage";
        public const string BasicElementsModel3D = "BasicElements.Model3D";
        public const string BasicElementsScript = "BasicElements.Script";
        public const string BasicElementsImport = "BasicElements.Import";
        public const string BasicElementsImport2DImage = "BasicElements.Import2DImage";
        public const string BasicElementsImport3DModel = "BasicElements.Import3DModel";
        public const string BasicElementsImportScript = "BasicElements.ImportScript";
        #endregion

        // Automation
        #region Automation
        public const string AutomationTiling = "Automation.Tiling";
        public const string AutomationTrayMarking = "Automation.TrayMarking";
        /// <summary>
        /// The text uses "DataBase" with a capital B while the constant name does not; matching
        /// goes by the string.
        /// </summary>
        public const string AutomationDatabaseConnectivity = "Automation.DataBaseConnectivity";
        public const string AutomationDllAutomation = "Automation.DllAutomation";
        public const string AutomationScriptAssistant = "Automation.ScriptAssistant";
        public const string AutomationSyncMaster = "Automation.SyncMaster";
        #endregion

        // Services
        #region Hardware
        public const string Hardware = "Hardware.Hardware";
        #endregion

        // Processes
        #region Engraving
        public const string ProcessesEngraving = "Processes.Engraving";
        #endregion
        #region SurfaceMarking
        /// <summary>
        /// The constant name starts with "Processes" and so differs from SurfaceMarkingApply and
        /// the other SurfaceMarking entries.
        /// </summary>
        public const string ProcessesSurfaceMarking = "Processes.SurfaceMarking";
        #endregion
        #region ToolPath
        public const string ProcessesToolPath = "Processes.ToolPath";
        #endregion

        // Standard
        #region Standard
        public const string StandardOpen = "Standard.Open";

        public const string StandardSave = "Standard.Save";

        public const string StandardNew = "Standard.New";

        public const string StandardClose = "Standard.Close";

        public const string StandardShowPreferences = "Standard.ShowPreferences";

        public const string StandardHelp = "Standard.Help";

        public const string StandardSaveAs = "Standard.SaveAs";

        public const string StandardExport = "Standard.Export";

        public const string StandardPaste = "Standard.Paste";

        public const string StandardCut = "Standard.Cut";

        public const string StandardCopy = "Standard.Copy";

        public const string StandardDelete = "Standard.Delete";

        public const string StandardUndo = "Standard.Undo";

        public const string StandardRedo = "Standard.Redo";

        public const string StandardSelectShape = "Standard.SelectShape";
        #endregion

        // Tiling
        #region Tiling
        public const string TilingDirectionalOptimization = "Tiling.DirectionalOptimization";
        public const string TilingShowJumps = "Tiling.ShowJumps";
        public const string TilingPathOptimization = "Tiling.PathOptimization";
        public const string TilingJoinOperation = "Tiling.JoinOperation";
        public const string TilingShowCutterCompensation = "Tiling.ShowCutterCompensation";
        public const string TilingShowMarkingOrder = "Tiling.ShowMarkingOrder";

        /// <summary>
        /// The cell-mode tiling commands repeat the tiling options under a "Tiling.CellMode" prefix
        /// so that each can be bound separately.
        /// </summary>
        public const string TilingCellModeDirectionalOptimization = "Tiling.CellMode.DirectionalOptimization";
        public const string TilingCellModeShowJumps = "Tiling.CellMode.ShowJumps";
        public const string TilingCellModePathOptimization = "Tiling.CellMode.PathOptimization";
        public const string TilingCellModeJoinOperation = "Tiling.CellMode.JoinOperation";
        public const string TilingCellModeShowCutterCompensation = "Tiling.CellMode.ShowCutterCompensation";
        public const string TilingCellModeShowMarkingOrder = "Tiling.CellMode.ShowMarkingOrder";
        public const string TilingCellModeExplode = "Tiling.CellMode.Explode";
        #endregion

        // View
        #region View
        public const string ViewZoomIn = "View.ZoomIn";

        public const string ViewZoomOut = "View.ZoomOut";

        public const string ViewPan = "View.Pan";

        public const string ViewRotate = "View.Rotate";

        public const string ViewShowField = "View.ShowField";

        public const string ViewFitToAll = "View.FitToAll";
        
        /// <summary>
        /// The constant name ends in "SelectedShape" but the string is "View.FitToSelected".
        /// </summary>
        public const string ViewFitToSelectedShape = "View.FitToSelected";

        public const string ViewZoomWindow = "View.ZoomWindow";
        #endregion

        // Marking
        #region Marking
        public const string MarkingStart = "Marking.Start";

        public const string MarkingPause = "Marking.Pause";

        public const string MarkingStop = "Marking.Stop";

        public const string MarkingTrace = "Marking.Trace";

        public const string MarkingToggleStartStop = "Marking.ToggleStartStop";

        #endregion

        #region Modify

        /// <summary>
        /// The string carries the "Modify" prefix even though the constant has no group prefix.
        /// </summary>
        public const string SelectAll = "Modify.SelectAll";

        #endregion


        #region Shapes

        public const string ShapesDot = "Shapes.Dot";
        public const string ShapesLine = "Shapes.Line";
        public const string ShapesPolyline = "Shapes.Polyline";
        public const string ShapesRectangle = "Shapes.Rectangle";
        public const string ShapesPolygon = "Shapes.Polygon";
        public const string ShapesArc = "Shapes.Arc";
        public const string ShapesCircle = "Shapes.Circle";
        public const string ShapesEllipse = "Shapes.Ellipse";
        public const string ShapesEllipticalArc = "Shapes.EllipticalArc";
        public const string ShapesSpiral = "Shapes.Spiral";
        public const string ShapesPath = "Shapes.Path";
        public const string ShapesBezierPath = "Shapes.BezierPath";
        public const string ShapesText = "Shapes.Text";
        public const string ShapesPathText = "Shapes.PathText";
        public const string ShapesLogo = "Shapes.Logo";
        public const string ShapesBarcode = "Shapes.Barcode";
        public const string ShapesImage = "Shapes.Image";

        public const string ShapesDrillShape = "Shapes.DrillShape";
        #endregion

        #region Marking


        public const string MarkingAlign = "Marking.Align";

        /// <summary>
        /// The identifier text keeps the spelling "Repeatly" exactly as written.
        /// </summary>
        public const string MarkingRepeatly = "Marking.Repeatly";

        public const string MarkingDownload = "Marking.Download";

        /// <summary>
        /// These three values have no group prefix and act as scope names (whole project, selected
        /// element, selection within it) rather than dotted command identifiers.
        /// </summary>
        public const string MarkingScanProject = "Project";
        public const string MarkingScanActiveImage = "SelectedProjectElement";
        public const string MarkingScanSelectedShapes = "SelectionInSelectedProjectElement";
        #endregion

        public const string ScriptComment = "Script.Comment";
        public const string ScriptUncomment = "Script.Uncomment";
        public const string ScriptFind = "Script.Find";
        public const string ScriptReplace = "Script.Replace";
        public const string ScriptGoto = "Script.Goto";

        public const string MeasureLinear = "Measure.Linear";

        public const string SpacingHorizontallyEvenly = "Spacing.HorizontallyEvenly";
        public const string SpacingVerticallyEvenly = "Spacing.VerticallyEvenly";

        public const string VerticallyDistributeTopEdges = "VerticallyDistribute.TopEdges";

        public const string VerticallyDistributeCenters = "VerticallyDistribute.Centers";

        public const string VerticallyDistributeBottomEdges = "VerticallyDistribute.BottomEdges";

        public const string HorizontallyDistributeLeftEdges = "HorizontallyDistribute.LeftEdges";

        public const string HorizontallyDistributeCenters = "HorizontallyDistribute.Centers";

        public const string HorizontallyDistributeRightEdges = "HorizontallyDistribute.RightEdges";

        public const string MakeSameSizeSameWidth = "MakeSameSize.SameWidth";

        public const string MakeSameSizeSameHeight = "MakeSameSize.SameHeight";

        public const string MakeSameSizeSameSize = "MakeSameSize.SameSize";

        public const string AlignTopEdges = "Align.AlignTopEdges";

        public const string AlignLeftEdges = "Align.AlignLeftEdges";

        public const string AlignCentersHorizontally = "Align.CentersHorizontally";

        public const string AlignCentersVertically = "Align.CentersVertically";

        public const string AlignRightEdges = "Align.AlignRightEdges";

        public const string AlignBottomEdges = "Align.AlignBottomEdges";

        public const string AlignCenters = "Align.AlignCenters";

        public const string OptimizeRemoveOverlaps = "Optimize.RemoveOverlaps";
        
        public const string OptimizeSimplifyPolylines = "Optimize.SimplifyPolylines";

        public const string OptimizeMarkingQuality = "Optimize.MarkingQuality";

        public const string OptimizeShowJumps = "Optimize.ShowJumps";
        
        public const string OptimizeMarkingOrder = "Optimize.MarkingOrder";

        public const string OptimizePathOptimize = "Optimize.PathOptimize";

        public const string OptimizeCutterCompensation = "Optimize.CutterCompensation";

        public const string OptimizeDirectionalOptimize = "Optimize.DirectionalOptimize";

        public const string OptimizeLeadInLeadOut = "Optimize.LeadInLeadOut";

        public const string HatchLineHatch = "Hatch.LineHatch";

        public const string HatchOffsetHatch = "Hatch.OffsetHatch";

        public const string HatchOffsetInOut = "Hatch.OffsetInOut";

        public const string HatchHelixHatch = "Hatch.HelixHatch";

        public const string ModifyTrim = "Modify.Trim";

        public const string ModifyExtend = "Modify.Extend";

        public const string ModifyJoin = "Modify.Join";

        public const string ModifyBreak = "Modify.Break";

        public const string ModifyDivide = "Modify.Divide";

        public const string ModifyExplode = "Modify.Explode";

        /// <summary>
        /// The Primitives variant extends "Modify.Explode" as a sub-command.
        /// </summary>
        public const string ModifyExplodePrimitives = "Modify.Explode.Primitives";

        public const string ModifyGroup = "Modify.Group";

        public const string ModifyFillet = "Modify.Fillet";

        public const string ModifyChamfer = "Modify.Chamfer";

        public const string ModifyBridge = "Modify.Bridge";

        public const string ModifyAreaOperations = "Modify.AreaOperations";

        /// <summary>
        /// The three area operations share the "Modify.AreaOperations" prefix with their parent.
        /// </summary>
        public const string ModifyAreaOperationsIntersection = "Modify.AreaOperations.Intersection";

        public const string ModifyAreaOperationsUnion = "Modify.AreaOperations.Union";

        public const string ModifyAreaOperationsDifference = "Modify.AreaOperations.Difference";

        public const string ArrayPolarArray = "Array.PolarArray";

        public const string ArrayRectangularArray = "Array.RectangularArray";

        /// <summary>
        /// The "Transform." commands have their own identifiers, separate from the
        /// "Transformations." ones above, and must not be confused with them.
        /// </summary>
        public const string TransformRotate = "Transform.Rotate";

        public const string TransformScale = "Transform.Scale";

        public const string TransformMove = "Transform.Move";

        public const string TransformMoveToOrigin = "Transform.MoveToOrigin";

        public const string TransformMirror = "Transform.Mirror";

        /// <summary>
        /// The mirror and flip variants all extend "Transform.Mirror".
        /// </summary>
        public const string TransformMirrorOnXAxis = "Transform.Mirror.MirrorOnXAxis";

        public const string TransformMirrorOnYAxis = "Transform.Mirror.MirrorOnYAxis";

        public const string TransformMirrorOnGivenAxis = "Transform.Mirror.MirrorOnGivenAxis";

        public const string TransformMirrorFlipHorizontal = "Transform.Mirror.FlipHorizontal";

        public const string TransformMirrorFlipVertical = "Transform.Mirror.FlipVertical";

        public const string ExternalTools = "ExternalTools.ExternalTools";

        public const string OptimizePercSupport = "Optimize.PercSupport";

        public const string OptimizeNickSupport = "Optimize.NickSupport";
    }
}
