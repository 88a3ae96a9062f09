namespace A {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class EMJ {
        
        private static System.Resources.ResourceManager ResourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EMJ() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                try {
                    if (object.ReferenceEquals(ResourceMan, null)) {
                        System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Ixtador.PlotterStudio.Interface_Common.UndoRedoToken.EMJ", typeof(EMJ).Assembly);
                        ResourceMan = temp;
                    }
                    return ResourceMan;
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                try {
                    return resourceCulture;
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
            set {
                try {
                    resourceCulture = value;
                } catch (Exception ex) {
                    QPK.A(ex, value);
                    throw;
                }
            }
        }
        
        internal static string BooleanOperationAction_BooleanOperation {
            get {
                try {
                    return ResourceManager.GetString("BooleanOperationAction_BooleanOperation", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string CanvasHelper_HatchPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("CanvasHelper_HatchPropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string CanvasHelper_PathTextPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("CanvasHelper_PathTextPropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string EngravingProcess_PropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("EngravingProcess_PropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string ScanImage_ProjectLaserPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("ScanImage_ProjectLaserPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string ScriptEditor_ModifyScript {
            get {
                try {
                    return ResourceManager.GetString("ScriptEditor_ModifyScript", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string SurfaceMarkingProcess_AddModel {
            get {
                try {
                    return ResourceManager.GetString("SurfaceMarkingProcess_AddModel", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string SurfaceMarkingProcess_DeleteModel {
            get {
                try {
                    return ResourceManager.GetString("SurfaceMarkingProcess_DeleteModel", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string SurfaceMarkingProcess_ModelPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("SurfaceMarkingProcess_ModelPropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string TillingAutomation_ImagesChange {
            get {
                try {
                    return ResourceManager.GetString("TillingAutomation_ImagesChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string TrayViewer_TrayMarkingPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("TrayViewer_TrayMarkingPropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoAction_ShapeRotation {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoAction_ShapeRotation", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoTokan_ScanImageEditor_ImagePropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoTokan_ScanImageEditor_ImagePropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_BarcodeEditingAction_BarcodeMove {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_BarcodeEditingAction_BarcodeMove", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_BarcodeEditingAction_BarcodePropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_BarcodeEditingAction_BarcodePropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_BarcodeInsertingAction_BarcodeInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_BarcodeInsertingAction_BarcodeInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_CloningAction_Clone {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_CloningAction_Clone", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_ConvertToRaster {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_ConvertToRaster", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_CustomPathTextInsertngAction_PathTextInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_CustomPathTextInsertngAction_PathTextInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_CustomTextEditingAction_TextMove {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_CustomTextEditingAction_TextMove", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_CustomTextEditingAction_TextPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_CustomTextEditingAction_TextPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_CustomTextInsertingAction_TextInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_CustomTextInsertingAction_TextInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_DatabaseConnectionPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_DatabaseConnectionPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_DeleteAllHatchPatterns {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_DeleteAllHatchPatterns", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_ImageInsertingAction_ImageInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_ImageInsertingAction_ImageInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_LaserVariableSet {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_LaserVariableSet", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_LayerLaserPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_LayerLaserPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_LayerParentProretiesCheck {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_LayerParentProretiesCheck", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_LayerParentProretiesUnCheck {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_LayerParentProretiesUnCheck", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_ShapeLaserPropertiesChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_ShapeParentProretiesCheck {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_ShapeParentProretiesCheck", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPropertyExplorer_ShapeParentProretiesUncheck {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPropertyExplorer_ShapeParentProretiesUncheck", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_laserPrpoertyExplorer_LaserProfilesUpdate {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_laserPrpoertyExplorer_LaserProfilesUpdate", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserPrropertyExplorer_ProjectLaserPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserPrropertyExplorer_ProjectLaserPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_LaserVariableManager_LaserProfileChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_LaserVariableManager_LaserProfileChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_AlignShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_AlignShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_BooleanOperation {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_BooleanOperation", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_Canvas3DOperation {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_Canvas3DOperation", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_CutShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_CutShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_FaceExtrusion {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_FaceExtrusion", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_FaceOrientedAlignment {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_FaceOrientedAlignment", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_FaceRevolve {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_FaceRevolve", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_FilletShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_FilletShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_LightsChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_LightsChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_MirrorShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_MirrorShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_MoveShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_MoveShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_PasteShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_PasteShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_RotateShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_RotateShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_ScaleShapes {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_ScaleShapes", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_ShapeDelete {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_ShapeDelete", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_ShapeInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_ShapeInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_ShapePropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_ShapePropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Model3D_UnitChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Model3D_UnitChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_Modify3D {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_Modify3D", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_PasteDynamicText {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_PasteDynamicText", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_ScanImageEditor_UnitChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_ScanImageEditor_UnitChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_SpiralEditingAction_SpiralMove {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_SpiralEditingAction_SpiralMove", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_SpiralEditingAction_SpiralPropertyChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_SpiralEditingAction_SpiralPropertyChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_SpirelINsertingAction_SpiralInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_SpirelINsertingAction_SpiralInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TextEditorDialog_AlignmentChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TextEditorDialog_AlignmentChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TextEditorDialog_FontFaceChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TextEditorDialog_FontFaceChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TextEditorDialog_FontTypeChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TextEditorDialog_FontTypeChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TextEditorDialog_LineSpaceChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TextEditorDialog_LineSpaceChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingCannotDeleteThisVertex {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingCannotDeleteThisVertex", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingCellOrderChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingCellOrderChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridAddColumn {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridAddColumn", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridAddRow {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridAddRow", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridBreakLine {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridBreakLine", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridColumnWidthChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridColumnWidthChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridDeleteColumn {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridDeleteColumn", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridDeleteLine {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridDeleteLine", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridDeleteRow {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridDeleteRow", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridDeleteVertex {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridDeleteVertex", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridMove {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridMove", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridRowHeightChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridRowHeightChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingGridVertexJoin {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingGridVertexJoin", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingImagesChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingImagesChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingMarkingDirectionChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingMarkingDirectionChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TillingPleaseSelectGridTypeFirst {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TillingPleaseSelectGridTypeFirst", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_LayerDelete {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_LayerDelete", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_LayerIndexChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_LayerIndexChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_LayerPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_LayerPropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_LayerRename {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_LayerRename", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_NewLayer {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_NewLayer", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_ShapeDelete {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_ShapeDelete", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_ShapeIndexChange {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_ShapeIndexChange", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_ShapePropertyChanged {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_ShapePropertyChanged", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_TreeExplorer_ShapeRename {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_TreeExplorer_ShapeRename", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_VectorImageInsertingAction_DrillShapeInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_VectorImageInsertingAction_DrillShapeInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
        
        internal static string UndoRedoToken_VectorImageInsertingAction_LogoInsert {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_VectorImageInsertingAction_LogoInsert", resourceCulture);
                } catch (Exception ex) {
                    QPK.C(ex);
                    throw;
                }
            }
        }
    }
}
