namespace ScanMaster.Scan3D {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizingResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizingResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ScanMaster.Scan3D.LocalizingResources", typeof(LocalizingResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ErrorMsg_CreateCone_BaseTopRadiusShouldNotEqual {
            get {
                return ResourceManager.GetString("ErrorMsg_CreateCone_BaseTopRadiusShouldNotEqual", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_EngravingSection_SectionHeightIsZero {
            get {
                return ResourceManager.GetString("ErrorMsg_EngravingSection_SectionHeightIsZero", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_LightingDialog_MaxLightLimitOccured {
            get {
                return ResourceManager.GetString("ErrorMsg_LightingDialog_MaxLightLimitOccured", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_MarkingProcessNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorMsg_ScanProjectExplorer_MarkingProcessNameDuplicated", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ModelNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorMsg_ScanProjectExplorer_ModelNameDuplicated", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ScriptNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorMsg_ScanProjectExplorer_ScriptNameDuplicated", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_AlignOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_AlignOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_BoxModify {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_BoxModify", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_CantUseStlShapesInBooleanOperations {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_CantUseStlShapesInBooleanOperations", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_CommonOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_CommonOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_ConeModify {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_ConeModify", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_CutOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_CutOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_CylinderModify {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_CylinderModify", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_DeleteOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_DeleteOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_ExtrudeOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_ExtrudeOperation", resourceCulture);
            }
        }

        internal static string ErrorMsg_ThreeDOperations_FaceOrientAlignment {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_FaceOrientAlignment", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_FilletOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_FilletOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_FuseOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_FuseOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_MirrorOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_MirrorOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_ModifyOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_ModifyOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_MoveOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_MoveOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_NoObject {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_NoObject", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_NoOverlappingVolume {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_NoOverlappingVolume", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_NotValideMeshShapes {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_NotValideMeshShapes", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_OperationError {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_OperationError", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_RevolveOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_RevolveOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_RotateOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_RotateOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_ScaleOperation {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_ScaleOperation", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_SelectedFaceError {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_SelectedFaceError", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_SelectTwoObjects {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_SelectTwoObjects", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_SphereModify {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_SphereModify", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ThreeDOperations_VectorValuesCannotbeZero {
            get {
                return ResourceManager.GetString("ErrorMsg_ThreeDOperations_VectorValuesCannotbeZero", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ValidateAxis_NullVector {
            get {
                return ResourceManager.GetString("ErrorMsg_ValidateAxis_NullVector", resourceCulture);
            }
        }

        internal static string HatchCornerStyle_Sharp {
            get {
                return ResourceManager.GetString("HatchCornerStyle_Sharp", resourceCulture);
            }
        }
        
        internal static string HatchCornerStyle_Smooth {
            get {
                return ResourceManager.GetString("HatchCornerStyle_Smooth", resourceCulture);
            }
        }
        
        internal static string Hatching_HelixHatch {
            get {
                return ResourceManager.GetString("Hatching_HelixHatch", resourceCulture);
            }
        }
        
        internal static string Hatching_LineHatch {
            get {
                return ResourceManager.GetString("Hatching_LineHatch", resourceCulture);
            }
        }
        
        internal static string Hatching_OffsetHatch {
            get {
                return ResourceManager.GetString("Hatching_OffsetHatch", resourceCulture);
            }
        }

        internal static string PrimitiveShapes_Box {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Box", resourceCulture);
            }
        }
        
        internal static string PrimitiveShapes_Cone {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Cone", resourceCulture);
            }
        }
        
        internal static string PrimitiveShapes_Cylinder {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Cylinder", resourceCulture);
            }
        }
        
        internal static string PrimitiveShapes_Layer {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Layer", resourceCulture);
            }
        }
        
        internal static string PrimitiveShapes_Section {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Section", resourceCulture);
            }
        }
        
        internal static string PrimitiveShapes_Sphere {
            get {
                return ResourceManager.GetString("PrimitiveShapes_Sphere", resourceCulture);
            }
        }
        
        internal static string ThreeDModelExport_3DModel {
            get {
                return ResourceManager.GetString("ThreeDModelExport_3DModel", resourceCulture);
            }
        }
        
        internal static string ThreeDModelExport_3DModelFilter {
            get {
                return ResourceManager.GetString("ThreeDModelExport_3DModelFilter", resourceCulture);
            }
        }
    }
}
