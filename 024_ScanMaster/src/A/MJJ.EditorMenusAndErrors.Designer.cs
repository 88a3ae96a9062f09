namespace A {
    using System;
    using System.Resources;
    
    
    internal partial class MJJ {
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemMoveTo {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30225), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemMoveToImage {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30312), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemMoveToLayer {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30409), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemMoveToOrigin {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30506), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemRasterImage {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30605), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemRotate {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30702), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemScale {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30789), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleByValue {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30874), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleConvertToDrill {
            get {
				try {
					return ResourceManager.GetString(QOK.A(30973), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleHeight {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31086), eh);
                }
				catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleToRectangle {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31183), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleValue {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31290), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemScaleWidth {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31385), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemShowJumpsInsideShapes {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31480), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuItemShowJumpsOutsideShapes {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31597), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_MnuRecalculateLILOExtensions {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31716), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_OpenPolyline {
            get {
				try {
					return ResourceManager.GetString(QOK.A(31833), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_PathEditing_ClosePath {
            get {
                try {
					return ResourceManager.GetString(QOK.A(31918), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_PathEditing_OpenPath {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32021), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_PathInserting_Arc {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32122), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_PathInserting_Bezier {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32217), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_PathInserting_EndPath {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32318), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_PathInserting_Polyline {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32421), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_PathTextEditing_RemovePathTextAssociation {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32526), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_PolylineChamfer {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32670), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        internal static string DynamicUIData_ScanImageEditor_PolylineFillet {
            get {
                try {
					return ResourceManager.GetString(QOK.A(32761), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_PolylineInserting_Close {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32850), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_PolylineInserting_EndPolyline {
            get {
				try {
					return ResourceManager.GetString(QOK.A(32957), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_ResetAspectRatio {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33076), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_SymmetricPolygonEditing_EnterNumberofSides {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33169), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanImageEditor_TextBoxEditing_AdjustTextBoundary {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33315), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanImageEditor_Trimming_EndTrimming {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33442), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string DynamicUIData_ScanProjectEditor_CompositeImage {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33543), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_ScanProjectExplorer_ScriptTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33636), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        internal static string DynamicUIData_TreeExplorer_BarcodeTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33733), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_BezierPathTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33818), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_CircleTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33909), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_CircularArcTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(33992), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_EllipseTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34085), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_EllipticalArcTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34170), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_PathTextTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34267), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_PolarArrayTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34354), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_PolylineTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34445), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_RectangleTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34532), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_RectangularArrayTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34621), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_RectHatchTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34724), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_ShapeListName {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34813), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_ShapeListTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34894), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_SpiralTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(34983), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_TreeExplorer_SymmetricPolygonTreeNode {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35066), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_CmbData_ScanDeviceIndependent {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35169), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_EC1000LaserScanningJob {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35288), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_Flash {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35393), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_LaserScanningJob {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35464), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_SC500LaserScanningJob {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35557), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_Temp {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35660), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUIData_UploadJobDialog_Usb {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35729), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUiData_UserFIleBrowser_FileNameString {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35796), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUiData_UserFIleBrowser_FileSizeString {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35885), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUiData_UserManagerHelper_Role {
            get {
				try {
					return ResourceManager.GetString(QOK.A(35974), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string DynamicUiData_UserManagerHelper_User {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36047), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string EngravingWizard_Title {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36120), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Engraving {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36163), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Image {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36196), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Layer {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36221), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Model {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36246), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Name {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36271), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Parameter {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36294), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Query {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36327), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Script {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36352), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string Entity_Tilling {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36379), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrMsg_DatabaseConnectivityHelper_NoDbProvidors {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36408), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrMsg_Engraving_AddSection {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36503), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrMsg_ProjectSettingsForm_BtnGetFromCard {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36558), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrMsg_ProjectSettingsForm_BtnGetFromCard_3Ddata {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36641), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErroMsg_EntityRenameDlg_NameCannotIncludeSpaceCharactor {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36738), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_CustomTextEditingAction_Menus {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36849), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string ErrorMessage_DllValidater_FailedLoadingApplicationComponents {
            get {
				try {
					return ResourceManager.GetString(QOK.A(36934), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_ExternalToolsWindow_SpecifiedWorkingDirectoryDoesNotExist {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37055), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_ExternalToolsWindow_TheCommandYouSpecifiedDoesNotExist {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37197), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_ExternalToolsWindow_YouMustProviedAValidCommandAnyRunnableProgam {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37333), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_ExternalToolsWindow_YouMustProviedAValidToolName {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37489), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string ErrorMessage_ImagePropertiesDialog_ValueShouldBeGraterThanOrEqual {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37612), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_Mainframe_LaserPropertiesAssociatedIsNotWithingTheAcceptedRange {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37744), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_RasterImageAction_ImageTooLargeAppMayBecomeUnresponsive {
            get {
				try {
					return ResourceManager.GetString(QOK.A(37898), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38036), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_AreaOperation_RemoveAssociationIfNeedAndProceed {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38168), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_BarcodeEdit_MultilineTextNotSupported {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38281), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_BarcodeEditingAction_BarcodeDataInvalid {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38374), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CanNotSupportScanningInScriptEditor {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38471), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomGroupingAction_ExplodeBeforeGroup {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38560), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomGroupingAction_RemoveAssociationBeforeGroup {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38657), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string ErrorMsg_CustomOperationFactory_CreatingArrayNotSupported {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38774), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomOperationFactory_GroupingNotSupported {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38889), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomOperationFactory_HatchingNotSupported {
            get {
				try {
					return ResourceManager.GetString(QOK.A(38994), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomOperationFactory_JoiningIsNotSupported {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39099), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomOperationFactory_MirroringNotSupportedShapeTypes {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39206), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomOperationFactory_ScalingNotSupportedDynamicPathText {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39333), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string ErrorMsg_CustomTextEditingDialog_ApplyHatchConfirm {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39467), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_DynamicTextOnlyForCircles {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39568), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_EmptyVariableName {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39685), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_InvaildHatchProperties {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39786), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_InvalidTextHeight {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39897), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_InvalidTextHeightWithLimits {
            get {
				try {
					return ResourceManager.GetString(QOK.A(39998), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_LooseEmbedFonts {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40119), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TagVariableAlreadyUsed {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40216), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TagVariablesAlreadyUsed {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40327), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TagVariableWithInvalidCharactors {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40440), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TextDataEmpty {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40572), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TextEmptyOrNull {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40665), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_TextHeightZero {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40762), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_VariableNameAlreadyUsed {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40857), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_VariableNameMatchWithVariableTag {
            get {
				try {
					return ResourceManager.GetString(QOK.A(40970), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_VariableNameStartWithNumber {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41102), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CustomTextEditingDialog_VariableNameWithInvalidCharacters {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41223), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }

        internal static string ErrorMsg_CutterCompensationAction_CannotApplyCC {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41357), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_CutterCompensationEditAction_CannotApplyCCProperties {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41452), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_DllLoad_AssemblyIsNull {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41575), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_DrillShapeInsertingAction_EmptyDrawing {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41638), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
        
        internal static string ErrorMsg_DrillShapeInsertingAction_ZeroBoundaryDrawing {
            get {
				try {
					return ResourceManager.GetString(QOK.A(41733), eh);
				} catch (Exception ex) { QPK.C(ex); throw; }
            }
        }
    }
}
