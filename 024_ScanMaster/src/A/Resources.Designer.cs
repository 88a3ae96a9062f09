namespace A {
    using System;
    
    
    internal partial class MJJ {
        
        internal static string ErrorMsg_Editor_VariableNameAlreadyInUse {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Editor_VariableNameAlreadyInUse", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_EngravingModelSectioningOptionsVM_NoShape {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_EngravingModelSectioningOptionsVM_NoShape", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_EntityRenameDlg_EnterNew0Name {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_EntityRenameDlg_EnterNew0Name", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_EntityRenameDlg_NameAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_EntityRenameDlg_NameAlreadyExists", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_EntityRenameDlg_ProvideAValid0Name {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_EntityRenameDlg_ProvideAValid0Name", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ExternalToolsWindow_PathsOnLocalMachineAllowedWorkingDirectories {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ExternalToolsWindow_PathsOnLocalMachineAllowedWorkingDirectories" +
                            "", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ExternalToolWindow_ExecutableFilesOnLocalMechineAreOnlySupported {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ExternalToolWindow_ExecutableFilesOnLocalMechineAreOnlySupported", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ExtrudeAction_AllSupportedShapesFound {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ExtrudeAction_AllSupportedShapesFound", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ExtrudeAction_NotSupportedShapesFound {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ExtrudeAction_NotSupportedShapesFound", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Feature_UserRightsNotAllowToDoAction {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Feature_UserRightsNotAllowToDoAction", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_CodabarText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_CodabarText", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code11Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code11Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code128AText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code128AText", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code128CText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code128CText", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code128Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code128Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code2Of5InterleavedText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code2Of5InterleavedText", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code39Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code39Text", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code93FullAsciiText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code93FullAsciiText", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_Code93Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_Code93Text", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_DatamatrixError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_DatamatrixError", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_DataMatrixSize {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_DataMatrixSize", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN13P2Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN13P2Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN13P5Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN13P5Text", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN13Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN13Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN8P2Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN8P2Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN8P5Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN8P5Text", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EAN8Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EAN8Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_EmptyVariableName {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_EmptyVariableName", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_MacroPDF417Error {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_MacroPDF417Error", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_MacroPDF471SizeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_MacroPDF471SizeError", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_MicroQRCodeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_MicroQRCodeError", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_MicroQRCodeSizeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_MicroQRCodeSizeError", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_MSIText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_MSIText", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_PDF417Error {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_PDF417Error", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_PDF417SizeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_PDF417SizeError", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_QRCodeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_QRCodeError", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_QRCodeSizeError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_QRCodeSizeError", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_rCode128BText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_rCode128BText", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCAP2Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCAP2Text", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCAP5Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCAP5Text", eh);
                }
                catch (System.Exception b) {
                    QPK.C(b);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCAText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCAText", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCEP2Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCEP2Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCEP5Text {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCEP5Text", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_UPCEText {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_UPCEText", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_VariableNameAlreadyUsed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_VariableNameAlreadyUsed", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_VariableNameStartsWithNumber {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_VariableNameStartsWithNumber", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_FormBarcode_VariableNameWithInvalidCharacters {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_FormBarcode_VariableNameWithInvalidCharacters", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_AccessExceptionOnFileOpen {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_AccessExceptionOnFileOpen", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_AccessExceptionOnFileSave {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_AccessExceptionOnFileSave", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_ApplicationRestart {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_ApplicationRestart", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_ChannelsDisabled {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_ChannelsDisabled", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_DeviceIsNotConected {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_DeviceIsNotConected", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileAlreadyExist {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileAlreadyExist", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileDoesNotExists {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileDoesNotExists", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileImportingErrorOccured {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileImportingErrorOccured", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileIOException {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileIOException", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileNameEmpty {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileNameEmpty", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileReadOnly {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileReadOnly", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_FileTypeNotSupported {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_FileTypeNotSupported", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_General_InvalidFileNameOrFormat {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_General_InvalidFileNameOrFormat", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_HatchEditingDialog_NoHatchPatterns {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_HatchEditingDialog_NoHatchPatterns", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_InvalidShape {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_InvalidShape", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_IOBitStatusDisplay_UnableToProcessRequest {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_IOBitStatusDisplay_UnableToProcessRequest", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LaserPropertyExplorer_VariableNameAlreadyUsed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LaserPropertyExplorer_VariableNameAlreadyUsed", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_InvalidCharactersInLayerName {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_InvalidCharactersInLayerName", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_LayerNameEmpty {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_LayerNameEmpty", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_StartsWithNumericCharacters {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_StartsWithNumericCharacters", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LeadInOutAction_CannotApplyLILO {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LeadInOutAction_CannotApplyLILO", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_LILOEditAction_CannotApplyLILOProperties {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_LILOEditAction_CannotApplyLILOProperties", eh);
                }
                catch (System.Exception b) {
                    QPK.C(b);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplicationPreferencesLoadingFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplicationPreferencesLoadingFailed", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplicationRestartActivateLicense {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplicationRestartActivateLicense", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplyHatchOnDot {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplyHatchOnDot", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplyHatchOnSimplePolyline {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplyHatchOnSimplePolyline", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplyHatchOnSingleLine {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplyHatchOnSingleLine", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplyScalingDot {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplyScalingDot", eh);
                }
                catch (System.Exception b) {
                    QPK.C(b);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ApplyScalingPolarArraysRectangularArrays {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ApplyScalingPolarArraysRectangularArrays", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_CommunicationFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_CommunicationFailed", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_ConnectionFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_ConnectionFailed", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_DemoVersionScanningTriesFinished {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_DemoVersionScanningTriesFinished", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_DeviceAlreadyInUse {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_DeviceAlreadyInUse", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_DeviceBusy {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_DeviceBusy", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_DeviceNameForInterlock {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_DeviceNameForInterlock", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_DeviceUnavaialable {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_DeviceUnavaialable", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_HatchOnHatch {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_HatchOnHatch", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_InterlockNameForInterlock {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_InterlockNameForInterlock", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_NoFileSavingPermission {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_NoFileSavingPermission", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_PlugInDongle {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_PlugInDongle", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_PrePostScriptFileReadFail {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_PrePostScriptFileReadFail", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_RestartApp {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_RestartApp", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_SaveConfirm {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_SaveConfirm", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_SaveConfirmOnReadOnly {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_SaveConfirmOnReadOnly", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_SelectDeviceBeforeScanning {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_SelectDeviceBeforeScanning", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_StopJobBeforeClosingProject {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_StopJobBeforeClosingProject", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Mainframe_YouAreLoggedInAsUser {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Mainframe_YouAreLoggedInAsUser", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ManageJobDataDialog_JobListRequestFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ManageJobDataDialog_JobListRequestFailed", eh);
                }
                catch (System.Exception b) {
                    QPK.C(b);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ManageJobDataDialog_RenameFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ManageJobDataDialog_RenameFailed", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ManageJobDialog_DeleteFileConfirm {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ManageJobDialog_DeleteFileConfirm", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ManageJobDialog_SelectFileRenameDelete {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ManageJobDialog_SelectFileRenameDelete", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ManagrJobDialog_JobRenameFailed {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ManagrJobDialog_JobRenameFailed", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MarkingNotProceed_EmptyCharacterSetEmbedFonts {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MarkingNotProceed_EmptyCharacterSetEmbedFonts", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MaterialLibrary_VariableNameStartWithNumber {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MaterialLibrary_VariableNameStartWithNumber", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_NotAValidScriptFile {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_NotAValidScriptFile", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PolarArrayEditingDialog_InvalidAngleValue {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PolarArrayEditingDialog_InvalidAngleValue", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PreferencesForm_DeviceNotConnectedCallibrationFactorsNotLoaded {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PreferencesForm_DeviceNotConnectedCallibrationFactorsNotLoaded", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PreferencesForm_PostScriptFileNotFound {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PreferencesForm_PostScriptFileNotFound", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PreferencesForm_PreScriptFileNotFound {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PreferencesForm_PreScriptFileNotFound", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PreferencesFrom_LoginDataHasChangedRestart {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PreferencesFrom_LoginDataHasChangedRestart", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_PreferencesFrom_UserScriptFileNotFound {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_PreferencesFrom_UserScriptFileNotFound", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Program_NoPermissionToReadRegistry {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Program_NoPermissionToReadRegistry", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ProjectSettingsForm_ApplySameUnitForAllImagesConfirm {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ProjectSettingsForm_ApplySameUnitForAllImagesConfirm", eh);
                }
                catch (System.Exception b) {
                    QPK.C(b);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ProjectSettingsForm_RemovingEmptyCharacterSetEmbedFonts {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ProjectSettingsForm_RemovingEmptyCharacterSetEmbedFonts", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_QueryEditor_CannotGenerateValidQuery {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_QueryEditor_CannotGenerateValidQuery", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_Scan2DHealper_TilingDataDirty {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_Scan2DHealper_TilingDataDirty", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanImageEditor_DrawingEmptyCannotExport {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ScanImageEditor_DrawingEmptyCannotExport", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanImageEditor_DrillShapeFoundNotExported {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ScanImageEditor_DrillShapeFoundNotExported", eh);
                }
                catch (System.Exception c) {
                    QPK.C(c);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanImageEditor_RasterImageFoundNotExported {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ScanImageEditor_RasterImageFoundNotExported", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_ConfigutationLoadError {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ScanProjectEditor_ConfigutationLoadError", eh);
                }
                catch (System.Exception d) {
                    QPK.C(d);
                    throw;
                }
            }
        }
        
        internal static string ErrorMsg_ScanProjectEditor_CreateBoundryForEmptyDocument {
            get {
                try {
                    return ResourceManager.GetString("ErrorMsg_ScanProjectEditor_CreateBoundryForEmptyDocument", eh);
                }
                catch (System.Exception e) {
                    QPK.C(e);
                    throw;
                }
            }
        }
    }
}
