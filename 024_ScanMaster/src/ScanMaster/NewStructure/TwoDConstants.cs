namespace ScanMaster.NewStructure
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using A;
    using Ixtador.Forms.Cad;
    using ScanMaster.Customize;
    using ScanMaster.Scan3D.Misc;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using WelveVex.ScanDevice;

    /// <summary>
    /// Constants of the 2D project type.
    /// </summary>
    internal static class TwoDConstants
    {
        /// <summary>
        /// The 2D commands that the ribbon and the shortcut keys start by name (the names of
        /// Commands): each starts a device command or adds an element (OpenEditorImageTypes), a
        /// canvas operation, a shape to insert, an editor command (EditorCommandType, with the operation it hands
        /// on, a tiling tab's command TilingCommand to the tiling panel) or the project's command of the
        /// application menu of the same action.
        /// </summary>
        internal static class UIShortcutCommand
        {
            public const string CloseActiveScanProject = "CloseActiveScanProject";

            private static readonly Dictionary<string, object> actions = new Dictionary<string, object>();

            private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

            static UIShortcutCommand()
            {
                Add(Commands.StandardOpen, "OpenCommand");
                Add(Commands.StandardSave, "SaveCommand");
                Add(Commands.StandardSaveAs, "SaveAsCommand");
                Add(Commands.StandardExport, "ExportCommand");
                Add(Commands.StandardClose, "CloseCommand");
                Add(Commands.StandardCut, EditorCommandType.Cut);
                Add(Commands.StandardCopy, EditorCommandType.Copy);
                Add(Commands.StandardPaste, EditorCommandType.Paste);
                Add(Commands.StandardDelete, EditorCommandType.Delete);
                Add(Commands.StandardUndo, EditorCommandType.Undo);
                Add(Commands.StandardRedo, EditorCommandType.Redo);
                Add(Commands.StandardSelectShape, CanvasOperation.Select);
                Add(Commands.SelectAll, EditorCommandType.SelectAll);

                Add(Commands.ViewZoomIn, EditorCommandType.ZoomIn);
                Add(Commands.ViewZoomOut, EditorCommandType.ZoomOut);
                Add(Commands.ViewPan, EditorCommandType.Pan);
                Add(Commands.ViewRotate, EditorCommandType.RotateView);
                Add(Commands.ViewShowField, EditorCommandType.ShowField);
                Add(Commands.ViewFitToAll, EditorCommandType.ZoomAll);
                Add(Commands.ViewFitToSelectedShape, EditorCommandType.ZoomToSelectedShape);
                Add(Commands.ViewZoomWindow, EditorCommandType.ZoomWindow);

                Add(Commands.MarkingStop, OpenEditorImageTypes.HardwareStop);
                Add(Commands.MarkingTrace, OpenEditorImageTypes.TraceAlignActiveImage);
                Add(Commands.MarkingAlign, OpenEditorImageTypes.TraceAlignProject);
                Add(Commands.MarkingScanProject, OpenEditorImageTypes.ScanProject);
                Add(Commands.MarkingScanActiveImage, OpenEditorImageTypes.ScanActiveImage);
                Add(Commands.MarkingScanSelectedShapes, OpenEditorImageTypes.ScanSelectedShapes);
                Add(Commands.MarkingPause, OpenEditorImageTypes.HardwarePause);
                Add(Commands.MarkingDownload, OpenEditorImageTypes.DownloadJob);

                Add(Commands.BasicElementsTwoDImage, OpenEditorImageTypes.TwoDImage);
                Add(Commands.BasicElementsModel3D, OpenEditorImageTypes.Model3D);
                Add(Commands.BasicElementsScript, OpenEditorImageTypes.Script);
                Add(Commands.BasicElementsImport, OpenEditorImageTypes.Import);
                Add(Commands.BasicElementsImport2DImage, OpenEditorImageTypes.Import2DImage);
                Add(Commands.BasicElementsImport3DModel, OpenEditorImageTypes.Import3DModel);
                Add(Commands.BasicElementsImportScript, OpenEditorImageTypes.ImportScript);
                Add(Commands.AutomationTiling, OpenEditorImageTypes.Tiling);
                Add(Commands.AutomationTrayMarking, OpenEditorImageTypes.TrayMarking);
                Add(Commands.AutomationDatabaseConnectivity, OpenEditorImageTypes.DatabaseConnectivity);
                Add(Commands.AutomationDllAutomation, OpenEditorImageTypes.DllAutomation);
                Add(Commands.AutomationScriptAssistant, OpenEditorImageTypes.ScriptAssistant);
                Add(Commands.ProcessesEngraving, OpenEditorImageTypes.Engraving);
                Add(Commands.ProcessesSurfaceMarking, OpenEditorImageTypes.SurfaceMarking);
                Add(Commands.Hardware, OpenEditorImageTypes.Hardware);

                Add(Commands.ShapesDot, InsertingAction.Dot);
                Add(Commands.ShapesLine, InsertingAction.LineSLA);
                Add(Commands.ShapesPolyline, InsertingAction.PolylinePoints);
                Add(Commands.ShapesRectangle, InsertingAction.Rectangle2Pt);
                Add(Commands.ShapesPolygon, InsertingAction.InscribeSymmetricPolygon);
                Add(Commands.ShapesArc, InsertingAction.ArcSEC);
                Add(Commands.ShapesCircle, InsertingAction.Circle2Pt);
                Add(Commands.ShapesEllipse, InsertingAction.EllipseCAB);
                Add(Commands.ShapesEllipticalArc, InsertingAction.EllipticalArcABSAEA);
                Add(Commands.ShapesSpiral, InsertingAction.Spiral);
                Add(Commands.ShapesPath, InsertingAction.Path);
                Add(Commands.ShapesBezierPath, InsertingAction.BezierPath);
                Add(Commands.ShapesText, InsertingAction.TextHorizontal);
                Add(Commands.ShapesPathText, InsertingAction.PathText);
                Add(Commands.ShapesLogo, InsertingAction.Logo);
                Add(Commands.ShapesBarcode, InsertingAction.Barcode);
                Add(Commands.ShapesImage, InsertingAction.Image);
                Add(Commands.ShapesDrillShape, CustomInsertingType.DrillShape);

                Add(Commands.TransformRotate, CanvasOperation.Rotate);
                Add(Commands.TransformScale, CanvasOperation.Scale);
                Add(Commands.TransformMove, CanvasOperation.Move);
                Add(Commands.TransformMoveToOrigin, CanvasOperation.MoveToOrigin);
                Add(Commands.TransformMirror, CanvasOperation.Mirror);
                Add(Commands.TransformMirrorOnXAxis, CanvasOperation.MirrorOnXAxis);
                Add(Commands.TransformMirrorOnYAxis, CanvasOperation.MirrorOnYAxis);
                Add(Commands.TransformMirrorOnGivenAxis, CanvasOperation.MirrorOnGivenAxis);
                Add(Commands.TransformMirrorFlipHorizontal, CanvasOperation.FlipHorizontal);
                Add(Commands.TransformMirrorFlipVertical, CanvasOperation.FlipVertical);
                Add(Commands.ArrayPolarArray, CanvasOperation.PolarArray);
                Add(Commands.ArrayRectangularArray, CanvasOperation.RectangularArray);
                Add(Commands.ModifyTrim, CanvasOperation.Trim);
                Add(Commands.ModifyExtend, CanvasOperation.Extend);
                Add(Commands.ModifyJoin, CanvasOperation.Join);
                Add(Commands.ModifyBreak, CanvasOperation.Break);
                Add(Commands.ModifyDivide, CanvasOperation.Divide);
                Add(Commands.ModifyExplode, CanvasOperation.Explode);
                Add(Commands.ModifyExplodePrimitives, CanvasOperation.ExplodeToPrimitives);
                Add(Commands.ModifyGroup, CanvasOperation.Group);
                Add(Commands.ModifyFillet, CanvasOperation.Fillet);
                Add(Commands.ModifyChamfer, CanvasOperation.Chamfer);
                Add(Commands.ModifyBridge, CanvasOperation.Bridge);
                Add(Commands.ModifyAreaOperationsIntersection, CanvasOperation.Intersection);
                Add(Commands.ModifyAreaOperationsUnion, CanvasOperation.Union);
                Add(Commands.ModifyAreaOperationsDifference, CanvasOperation.Difference);
                Add(Commands.HatchLineHatch, CanvasOperation.HatchLine);
                Add(Commands.HatchOffsetHatch, CanvasOperation.HatchOffset);
                Add(Commands.HatchOffsetInOut, CanvasOperation.HatchOffsetInOut);
                Add(Commands.HatchHelixHatch, CanvasOperation.HatchHelix);
                Add(Commands.OptimizeRemoveOverlaps, CanvasOperation.RemoveOverlaps);
                Add(Commands.OptimizeSimplifyPolylines, CanvasOperation.SimplifyPolylines);
                Add(Commands.OptimizeMarkingQuality, CanvasOperation.MarkingQuality);
                Add(Commands.OptimizeMarkingOrder, CanvasOperation.SequenceEdit);
                Add(Commands.OptimizePathOptimize, CanvasOperation.PathOptimization);
                Add(Commands.OptimizeCutterCompensation, CanvasOperation.CutterCompensation);
                Add(Commands.OptimizeDirectionalOptimize, CanvasOperation.DirectionalOptimize);
                Add(Commands.OptimizeLeadInLeadOut, CanvasOperation.LeadInLeadOut);
                Add(Commands.OptimizePercSupport, CanvasOperation.PercOptimize);
                Add(Commands.OptimizeNickSupport, CanvasOperation.NickOptimize);

                Add(Commands.AlignTopEdges, CanvasOperation.AlignTopEdge);
                Add(Commands.AlignLeftEdges, CanvasOperation.AlignLeftEdge);
                Add(Commands.AlignRightEdges, CanvasOperation.AlignRightEdge);
                Add(Commands.AlignBottomEdges, CanvasOperation.AlignBottomEdge);
                Add(Commands.AlignCentersHorizontally, CanvasOperation.AlignCentersHorizontal);
                Add(Commands.AlignCentersVertically, CanvasOperation.AlignCentersVertical);
                Add(Commands.AlignCenters, CanvasOperation.AlignCentersHorizontalAndVertical);
                Add(Commands.MakeSameSizeSameWidth, CanvasOperation.MakeSameWidth);
                Add(Commands.MakeSameSizeSameHeight, CanvasOperation.MakeSameHeight);
                Add(Commands.MakeSameSizeSameSize, CanvasOperation.MakeSameSize);
                Add(Commands.HorizontallyDistributeLeftEdges, CanvasOperation.DistributeLeftEdgesHorizontally);
                Add(Commands.HorizontallyDistributeCenters, CanvasOperation.DistributeCenterHorizontally);
                Add(Commands.HorizontallyDistributeRightEdges, CanvasOperation.DistributeRightEdgesHorizontally);
                Add(Commands.VerticallyDistributeTopEdges, CanvasOperation.DistributeTopEdgesVertically);
                Add(Commands.VerticallyDistributeCenters, CanvasOperation.DistributeCenterVertically);
                Add(Commands.VerticallyDistributeBottomEdges, CanvasOperation.DistributeBottomEdgesVertically);
                Add(Commands.SpacingHorizontallyEvenly, CanvasOperation.DistributeHorizontally);
                Add(Commands.SpacingVerticallyEvenly, CanvasOperation.DistributeVertically);
                Add(Commands.MeasureLinear, CanvasOperation.LinearLengthMeasurement);

                Add(Commands.TilingDirectionalOptimization, EditorCommandType.TilingToolbar, TilingCommand.DirectionalOptimization);
                Add(Commands.TilingShowJumps, EditorCommandType.TilingToolbar, TilingCommand.ShowJumps);
                Add(Commands.TilingPathOptimization, EditorCommandType.TilingToolbar, TilingCommand.PathOptimization);
                Add(Commands.TilingJoinOperation, EditorCommandType.TilingToolbar, TilingCommand.JoinOperation);
                Add(Commands.TilingShowCutterCompensation, EditorCommandType.TilingToolbar, TilingCommand.ShowCutterCompensation);
                Add(Commands.TilingShowMarkingOrder, EditorCommandType.TilingToolbar, TilingCommand.ShowMarkingOrder);
                Add(Commands.TilingCellModeDirectionalOptimization, EditorCommandType.TilingToolbar, TilingCommand.CellModeDirectionalOptimization);
                Add(Commands.TilingCellModeShowJumps, EditorCommandType.TilingToolbar, TilingCommand.CellModeShowJumps);
                Add(Commands.TilingCellModePathOptimization, EditorCommandType.TilingToolbar, TilingCommand.CellModePathOptimization);
                Add(Commands.TilingCellModeJoinOperation, EditorCommandType.TilingToolbar, TilingCommand.CellModeJoinOperation);
                Add(Commands.TilingCellModeShowCutterCompensation, EditorCommandType.TilingToolbar, TilingCommand.CellModeShowCutterCompensation);
                Add(Commands.TilingCellModeShowMarkingOrder, EditorCommandType.TilingToolbar, TilingCommand.CellModeShowMarkingOrder);
                Add(Commands.TilingCellModeExplode, EditorCommandType.TilingToolbar, TilingCommand.CellModeExplode);

                Add(Commands.ScriptComment, EditorCommandType.Comment);
                Add(Commands.ScriptUncomment, EditorCommandType.Uncomment);
                Add(Commands.ScriptFind, EditorCommandType.Find);
                Add(Commands.ScriptReplace, EditorCommandType.Replace);
                Add(Commands.ScriptGoto, EditorCommandType.GoTo);

                Add(Commands.PrimitivesBox, EditorCommandType.Add3DShape, Primitive3DShape.Box);
                Add(Commands.PrimitivesCylinder, EditorCommandType.Add3DShape, Primitive3DShape.Cylinder);
                Add(Commands.PrimitivesCone, EditorCommandType.Add3DShape, Primitive3DShape.Cone);
                Add(Commands.PrimitivesSphere, EditorCommandType.Add3DShape, Primitive3DShape.Sphere);
                Add(Commands.ThreeDModelLighting, EditorCommandType.Shape3DLighting);
                Add(Commands.SolidEditingCut, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Cut);
                Add(Commands.SolidEditingFuse, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Fuse);
                Add(Commands.SolidEditingCommon, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Common);
                Add(Commands.SolidOperationsFaceRevolve, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.FaceRevolve);
                Add(Commands.SolidOperationsFaceExtrusion, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.FaceExtrusion);
                Add(Commands.SolidOperationsFillet, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Fillet);
                Add(Commands.SolidOperationsSelectionModeVertices, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.VerticesSelection);
                Add(Commands.SolidOperationsSelectionModeEdges, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.EdgesSelection);
                Add(Commands.SolidOperationsSelectionModeFaces, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.FacesSelection);
                Add(Commands.SolidOperationsSelectionModeNeutral, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.NeutralSelection);
                Add(Commands.TransformationsRotate, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Rotate);
                Add(Commands.TransformationsRotateOnCanvas, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.RotateOnCanvas);
                Add(Commands.TransformationsScale, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Scale);
                Add(Commands.TransformationsMirror, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Mirror);
                Add(Commands.TransformationsMove, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.Move);
                Add(Commands.TransformationsMoveOnCanvas, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveOnCanvas);
                Add(Commands.TransformationsMoveToOriginCenterOfBoundingBox, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfBoundingBox);
                Add(Commands.TransformationsMoveToOriginCenterOfFront, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfFront);
                Add(Commands.TransformationsMoveToOriginCenterOfLeft, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfLeft);
                Add(Commands.TransformationsMoveToOriginCenterOfRight, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfRight);
                Add(Commands.TransformationsMoveToOriginCenterOfBack, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfBack);
                Add(Commands.TransformationsMoveToOriginCenterOfTop, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfTop);
                Add(Commands.TransformationsMoveToOriginCenterOfBottom, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.MoveToOriginCenterOfBottom);
                Add(Commands.TransformationsAligningTop, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.TopAlign);
                Add(Commands.TransformationsAligningBottom, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.BottomAlign);
                Add(Commands.TransformationsAligningLeft, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.LeftAlign);
                Add(Commands.TransformationsAligningRight, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.RightAlign);
                Add(Commands.TransformationsAligningFront, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.FrontAlign);
                Add(Commands.TransformationsAligningBack, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.BackAlign);
                Add(Commands.TransformationsAligningCenterX, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.CenterXAlign);
                Add(Commands.TransformationsAligningCenterY, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.CenterYAlign);
                Add(Commands.TransformationsAligningCenterZ, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.CenterZAlign);
                Add(Commands.TransformationsFaceOrientedAlignment, EditorCommandType.Shape3DCanvasOperation, Canvas3DOperation.FaceOrientedAlignment);

                Add(Commands.SurfaceMarkingAdd2DImage, EditorCommandType.SurfaceMarkingToolbar, SurfaceMarkingOperation.Insert2DImage);
                Add(Commands.SurfaceMarkingApply, EditorCommandType.SurfaceMarkingToolbar, SurfaceMarkingOperation.Apply);
                Add(Commands.ViewSurfaceMarkingObjectsShapeAndMappedImage, EditorCommandType.SurfaceMarkingToolbar, SurfaceMarkingOperation.ShapeAndMappedImage);
                Add(Commands.ViewSurfaceMarkingObjectsShapeAndBoundingBox, EditorCommandType.SurfaceMarkingToolbar, SurfaceMarkingOperation.ShapeAndBoundingBox);
                Add(Commands.ViewSurfaceMarkingObjectsMappedImageOnly, EditorCommandType.SurfaceMarkingToolbar, SurfaceMarkingOperation.ThreeDImageOnly);
                Add(Commands.ViewEngravedObjectsBoundaryOnly, EditorCommandType.EngravingMarking, EngravingMarkingOperation.BoundaryOnly);
                Add(Commands.ViewEngravedObjectsHatchOnly, EditorCommandType.EngravingMarking, EngravingMarkingOperation.HatchOnly);
                Add(Commands.ViewEngravedObjectsBoundaryAndHatch, EditorCommandType.EngravingMarking, EngravingMarkingOperation.BoundaryAndHatch);
                Add(Commands.EngravingSimulationStart, EditorCommandType.EngravingMarking, EngravingMarkingOperation.StartSimulation);
                Add(Commands.EngravingSimulationStop, EditorCommandType.EngravingMarking, EngravingMarkingOperation.StopSimulation);
            }

            /// <summary>
            /// The shortcut keys of the 2D commands, those the type manager starts itself included;
            /// none has a key (Key.None) until the user assigns one.
            /// </summary>
            public static IEnumerable<ShortcutKey> Values
            {
                get
                {
                    return actions.Keys.Concat(new[] { Commands.MarkingStart, Commands.MarkingToggleStartStop, Commands.OptimizeShowJumps, CloseActiveScanProject }).Select(name => new ShortcutKey(name, new CustomKeyGesture(Key.None), true));
                }
            }

            private static void Add(string command, object action)
            {
                actions.Add(command, action);
            }

            private static void Add(string command, object action, object value)
            {
                actions.Add(command, action);
                values.Add(command, value);
            }

            /// <summary>
            /// The action the command starts, or null for a name that starts none.
            /// </summary>
            public static object GetAddShapeFromShortcut(string command)
            {
                object action;
                if (command != null && actions.TryGetValue(command, out action))
                {
                    return action;
                }
                return null;
            }

            /// <summary>
            /// The value the command hands to its action (the shape or operation of a 3D, surface
            /// marking or engraving command), or null.
            /// </summary>
            public static object GetValueFromShortcut(string command)
            {
                object value;
                if (command != null && values.TryGetValue(command, out value))
                {
                    return value;
                }
                return null;
            }

            /// <summary>
            /// The scan that the Mark group's start runs in the marking mode its scope buttons
            /// select: the project (A), the active element (B) or its selected shapes (C).
            /// </summary>
            public static OpenEditorImageTypes GetScanOfProjectType(MarkingModeKey projectType)
            {
                switch (projectType)
                {
                    case MarkingModeKey.A:
                        return OpenEditorImageTypes.ScanProject;
                    case MarkingModeKey.C:
                        return OpenEditorImageTypes.ScanSelectedShapes;
                    default:
                        return OpenEditorImageTypes.ScanActiveImage;
                }
            }

            /// <summary>
            /// What the start/stop toggle runs: the stop while the device scans or is paused, else
            /// the scan the Mark group's scope buttons select.
            /// </summary>
            public static OpenEditorImageTypes GetStartOrStop(DocumentScanningStatus scanningStatus, MarkingModeKey projectType)
            {
                if (scanningStatus == DocumentScanningStatus.Scanning || scanningStatus == DocumentScanningStatus.Paused)
                {
                    return OpenEditorImageTypes.HardwareStop;
                }
                return GetScanOfProjectType(projectType);
            }
        }
    }
}
