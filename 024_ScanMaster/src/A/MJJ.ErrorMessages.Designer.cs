namespace A {
    using System;
    
    
    internal partial class MJJ {
        
        internal static string ErrorMsg_ScanProjectEditor_FileIsReadOnly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52197), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_FileNotFound {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52280), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ImageIsEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52359), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ImageMarginLimitExceed {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52438), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ImageSizeTooLarge {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52537), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_JobFileUploadingFailed {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52626), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_NoSelectedShapesToAlign {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52725), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ShapesExceedsMargins {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52826), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ShapesNotLicensed {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(52921), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_UploadingFileNameShouldBeAbsolute {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53010), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_DeleteImageConfirm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53131), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_DeleteItem {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53226), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ImageNameBeginWithNumber {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53305), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ImageNameContainSpecialCharactors {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53412), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ImageNameDuplicated {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53537), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ImageNameEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53634), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_Model3DNameDuplicated {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53721), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectExplorer_ScriptNameDuplicated {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53822), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SkipOperation_NonColinearLinesFound {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(53921), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SkipOperation_NotSupportedSelectedShapes {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54010), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SpirelEditingDialog_InvalidnnerRadiusValue {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54109), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SpirelEditingDialog_InvalidPitchValue {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54212), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SpirelEditingDialog_SpirelTooDencse {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54305), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_SymmetricPolylineNumberOfSides_ValueNotValid {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54394), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_LayerDeleteConfermation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54501), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_LayerNameContainsSpecialCharactors {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54592), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_LayerShouldExistToDelete {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54705), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_NameContainsSpecialCharactors {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54798), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_NameEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54901), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_TreeExplorer_NameStartWithNumericCharacters {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(54964), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UploadJob_ConnectionLost {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55069), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UploadJob_LocationNotFoundOnDevice {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55136), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UploadJob_UploadFailedternalError {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55223), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UploadJobDialog_InvalidFileNameFileNameShouldNotContainAnyOfAndMayNotStartWithANumber {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55308), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorruptedOrDeleted {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55498), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadCorupted {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55628), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserAndRoleData_LoginDataCouldNotLoadReadOnlyOrNoPermission {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55737), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserAndRoleData_LoginDataLoadingFailed {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55875), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserFileBrowser_FileNotFound {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(55970), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserFileBrowser_LoggedInAsName {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56045), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserJobFileEditor_FileCannotBeAddedInvalid {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56124), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserManagerHelper_UserReplaceConfermation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56227), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserManagerHelper_UserRoleReplaceConfermation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56328), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56437), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56530), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56680), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56797), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(56904), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57011), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_ValidateAxis_NullVector {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57126), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_VectorImageInsertingAction_EmptyDrawing {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57191), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ErrorMsg_VectorImageInsertingAction_ZeroBoundaryDrawing {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57288), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ExternalToolsWindow_InvalidProperties {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57399), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ExternalToolsWindow_NewTool {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57474), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ExternalToolsWindow_OpenFileDialogFilter {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57529), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ExternalToolsWindow_TitleFeildCouldNotBeEmpty {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57610), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileDoesNotExists {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57701), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileIsReadOnlyOrHidden {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57736), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_FailedToFindShapes {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57781), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_FailedToImport {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57852), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_FileImportedErrors {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57915), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_FilledShapeFound {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(57986), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_MissingFont {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58053), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_ReadBackwardComShapes {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58110), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_ReadingAborted {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58187), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_UnknownShape {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58250), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileReaderHelper_UnsupportedVersion {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58309), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileTreeExplorer_DoYouWantToDeleteTheFolder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58380), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileTreeExplorer_DoYouWantToDeleteTheProfile {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58467), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileTreeExplorer_WindowsRecervedDeviceName {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58556), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FileTypeNotSupported {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58641), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string FrequencyInkHz {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58682), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string General_KeyEventArgs {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58711), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string General_MouseEventArgs {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58752), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string GeneralProjectSettings_ApplySameUnit {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58797), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string GeneralProjectSettings_MarkingQualityMaxError {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58870), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_CouldNotFindHardwareProfile {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(58961), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_DeleteHardwareProfile {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59034), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_DeleteParameter {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59095), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_DeleteScript {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59144), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_ErrorAlreadyIncluded {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59187), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_ErrorNoHardwareAvailable {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59246), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_ErrorNoHardwareSelected {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59313), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_ParameterNameAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59378), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Hardware_ScriptNameAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59449), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string HardwareProfileVM_Value {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59514), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string HatchDialog_RectHatchLinePattern {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59561), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string HatchOffsetCornerStyleSharp {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59626), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string HatchOffsetCornerStyleSmooth {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59681), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string HostPcNetworksSetings_Message_MultipleIPAddresses {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59738), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ImageInsertingAction_CannotOpenBitmapFile {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59837), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ImageInsertingAction_FirstDiagPoint {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59920), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ImageInsertingAction_NextDiagPoint {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(59991), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ImageInsertingAction_NextPoint {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60060), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Inch_Name {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60121), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Info_EngravingModelSectioningOptionsVM_UnitDifference {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60140), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Info_EngravingProcess_ApplyHatching {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60247), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Intellisense_CreateClassInstance {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60318), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string Intellisense_DllClass {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60383), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_Database_ArgumentForQuery {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60426), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_Database_ExecuteAutomationObject {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60521), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_Database_InitializeConnection {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60630), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_Dll_LoadTheDll {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60733), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_Dll_SpecifyThePath {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60806), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_DllAutomationObject {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60887), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_ScanProject_ExistingImages {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(60970), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_StartsMarkingTillingObject {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61067), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string IntellisenseDataBlock_TillingAutomationObject {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61164), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string ItemName_Canvas3D {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61255), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string JoinOperationAction_JoinShapes {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61290), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string JumpSpeed {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61351), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserDiagnostic_AutomaticallyTurnOff {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61370), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserDiagnostic_CautionLaserOn {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61443), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserDiagnostic_PressToTurnOff {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61504), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProjectSettings_LaserBeamWidthInch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61565), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProjectSettings_LaserBeamWidthMM {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61644), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_Aggressiveness {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61719), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_CWMode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61780), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_EnableWobble {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61825), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_JumpDelay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61882), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_LaserOffDelay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61933), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_LaserOnDelay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(61992), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_LaserPipelineDelay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(62049), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_Limit {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(62118), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_MarkDelay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(62161), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
        
        internal static string LaserProperties_Mode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(62212), eh);
                } catch (global::System.Exception e) {
                  QPK.C(e);
                  throw;
                }
            }
        }
    }
}
