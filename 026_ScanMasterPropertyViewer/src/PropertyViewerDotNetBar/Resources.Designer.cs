namespace PropertyViewerDotNetBar {
    /// <summary>
    ///   Furnizează acțiune tastată pentru căutarea în resurse etc.
    /// </summary>
    // Această clasă a fost generată automat de clasa StronglyTypedResourceBuilder
    // prin intermediul unui instrument cum ar fi ResGen sau Visual Studio.
    // Pentru a adăuga sau elimina un membru, editați fișierul .ResX, apoi rulați ResGen
    // cu comutatorul /str sau recompilați proiectul VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnează instanța ResourceManager memorată în cache utilizată de această clasă.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PropertyViewerDotNetBar.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Suprascrie proprietatea CurrentUICulture a firului curent pentru toate
        ///   căutările de resurse utilizând această clasă de resursă puternic tastată.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AlignImageName {
            get {
                return ResourceManager.GetString("AlignImageName", resourceCulture);
            }
        }
        
        internal static string AllSupportedFilesOpenFilterName {
            get {
                return ResourceManager.GetString("AllSupportedFilesOpenFilterName", resourceCulture);
            }
        }
        
        internal static string BitsName {
            get {
                return ResourceManager.GetString("BitsName", resourceCulture);
            }
        }
        
        internal static string CameraCalibrationFileName {
            get {
                return ResourceManager.GetString("CameraCalibrationFileName", resourceCulture);
            }
        }
        
        internal static string CmbZoomFactorComboBoxName {
            get {
                return ResourceManager.GetString("CmbZoomFactorComboBoxName", resourceCulture);
            }
        }
        
        internal static string Commad_HelpBrowserControl_CopyCommand {
            get {
                return ResourceManager.GetString("Commad_HelpBrowserControl_CopyCommand", resourceCulture);
            }
        }
        
        internal static string ConfigFileExtension {
            get {
                return ResourceManager.GetString("ConfigFileExtension", resourceCulture);
            }
        }

        internal static string ContextMnuKey_VectorImageInsertingAction_VectorImageInsertingActionOriginalSize {
            get {
                return ResourceManager.GetString("ContextMnuKey_VectorImageInsertingAction_VectorImageInsertingActionOriginalS" +
                        "ize", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_D {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_D", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_DD {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_DD", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_DDD {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_DDD", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_DDDD {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_DDDD", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_h {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_h", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_hh {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_hh", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_HHour {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_HHour", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_Hour {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_Hour", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_M {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_M", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_MM {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_MM", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_MMM {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_MMM", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_MMMM {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_MMMM", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_Mmonth {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_Mmonth", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_month {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_month", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_s {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_s", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_ss {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_ss", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_tt {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_tt", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_YY {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_YY", resourceCulture);
            }
        }
        
        internal static string CustomDateTimeCode_YYYY {
            get {
                return ResourceManager.GetString("CustomDateTimeCode_YYYY", resourceCulture);
            }
        }
        
        internal static string CycleTimeCalculatingThread {
            get {
                return ResourceManager.GetString("CycleTimeCalculatingThread", resourceCulture);
            }
        }
        
        internal static string DataMatrixFormatDefault {
            get {
                return ResourceManager.GetString("DataMatrixFormatDefault", resourceCulture);
            }
        }
        
        internal static string DataMatrixFormatIndustry {
            get {
                return ResourceManager.GetString("DataMatrixFormatIndustry", resourceCulture);
            }
        }
        
        internal static string DataMatrixFormatMacro05 {
            get {
                return ResourceManager.GetString("DataMatrixFormatMacro05", resourceCulture);
            }
        }
        
        internal static string DataMatrixFormatMacro06 {
            get {
                return ResourceManager.GetString("DataMatrixFormatMacro06", resourceCulture);
            }
        }
        
        internal static string DemoLicenseXmlName {
            get {
                return ResourceManager.GetString("DemoLicenseXmlName", resourceCulture);
            }
        }
        
        internal static string DiagnosticOnScriptEC1000 {
            get {
                return ResourceManager.GetString("DiagnosticOnScriptEC1000", resourceCulture);
            }
        }
        
        internal static string DiagnosticOnScriptLightningII {
            get {
                return ResourceManager.GetString("DiagnosticOnScriptLightningII", resourceCulture);
            }
        }
        
        internal static string DiagnosticOnScriptSC500 {
            get {
                return ResourceManager.GetString("DiagnosticOnScriptSC500", resourceCulture);
            }
        }
        
        internal static string DocumentsBarName {
            get {
                return ResourceManager.GetString("DocumentsBarName", resourceCulture);
            }
        }
        
        internal static string DxfFileExtension {
            get {
                return ResourceManager.GetString("DxfFileExtension", resourceCulture);
            }
        }
        
        internal static string DxfFilesOpenFilter {
            get {
                return ResourceManager.GetString("DxfFilesOpenFilter", resourceCulture);
            }
        }
        
        internal static string DxfFilesOpenFilterName {
            get {
                return ResourceManager.GetString("DxfFilesOpenFilterName", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_D {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_D", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DD {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DD", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDD {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDD", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDDD {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDDD", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDDDDDMMMMYYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDDDDDMMMMYYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDDDDDMMMYYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDDDDDMMMYYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDMMMYYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDMMMYYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDMMYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDMMYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDMMYY1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDMMYY1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDMMYYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDMMYYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DDMMYYYY1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DDMMYYYY1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DMYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DMYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DMYY1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DMYY1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DMYYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DMYYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_DMYYYY1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_DMYYYY1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_h {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_h", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_h1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_h1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hh {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hh", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hh1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hh1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmm {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmm", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmm1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmm1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_HHmm2 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_HHmm2", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_HHmm3 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_HHmm3", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmmss {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmmss", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmmss1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmmss1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmmsstt {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmmsstt", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hhmmtt {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hhmmtt", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hm {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hm", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hm1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hm1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hms {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hms", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hms1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hms1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_hmstt {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_hmstt", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_M {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_M", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_m2 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_m2", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_MM {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_MM", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_mm1 {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_mm1", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_MMM {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_MMM", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_MMMM {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_MMMM", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_s {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_s", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_ss {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_ss", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_tt {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_tt", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_YY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_YY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_DateTImeFormatsCode_YYYY {
            get {
                return ResourceManager.GetString("DynamicUIData_DateTImeFormatsCode_YYYY", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_Administrator {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_Administrator", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_AdministratorRole {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_AdministratorRole", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_Engineer {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_Engineer", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_EngineerRole {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_EngineerRole", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_Operator {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_Operator", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_OperatorRole {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_OperatorRole", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_PasswordText_Admin {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_PasswordText_Admin", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_PasswordText_Engin {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_PasswordText_Engin", resourceCulture);
            }
        }
        
        internal static string DynamicUIData_UserAndRoleData_PasswordText_Operator {
            get {
                return ResourceManager.GetString("DynamicUIData_UserAndRoleData_PasswordText_Operator", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_FeatureMatrix_DuplicateFeatureIdFound {
            get {
                return ResourceManager.GetString("ErrorMsg_FeatureMatrix_DuplicateFeatureIdFound", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_FeatureMatrix_FeatureNameNotMatching {
            get {
                return ResourceManager.GetString("ErrorMsg_FeatureMatrix_FeatureNameNotMatching", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist {
            get {
                return ResourceManager.GetString("ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist", resourceCulture);
            }
        }
        
        internal static string ExceptionParam_RectangularArrayEditingDialog_Array {
            get {
                return ResourceManager.GetString("ExceptionParam_RectangularArrayEditingDialog_Array", resourceCulture);
            }
        }
        
        internal static string ExceptionParam_ScanImageEditor_InternalExpChangedShape {
            get {
                return ResourceManager.GetString("ExceptionParam_ScanImageEditor_InternalExpChangedShape", resourceCulture);
            }
        }
        
        internal static string FileName_DirConfigXml {
            get {
                return ResourceManager.GetString("FileName_DirConfigXml", resourceCulture);
            }
        }
        
        internal static string FontsFolderName {
            get {
                return ResourceManager.GetString("FontsFolderName", resourceCulture);
            }
        }
        
        internal static string GeneralLaserName {
            get {
                return ResourceManager.GetString("GeneralLaserName", resourceCulture);
            }
        }
        
        internal static string HaspGetInfoFormat {
            get {
                return ResourceManager.GetString("HaspGetInfoFormat", resourceCulture);
            }
        }
        
        internal static string HaspMethod_GetInfo {
            get {
                return ResourceManager.GetString("HaspMethod_GetInfo", resourceCulture);
            }
        }
        
        internal static string HatchProfile_ProfileFileExtension {
            get {
                return ResourceManager.GetString("HatchProfile_ProfileFileExtension", resourceCulture);
            }
        }
        
        internal static string HpglFileExtension {
            get {
                return ResourceManager.GetString("HpglFileExtension", resourceCulture);
            }
        }
        
        internal static string IllustratorFileExtension {
            get {
                return ResourceManager.GetString("IllustratorFileExtension", resourceCulture);
            }
        }
        
        internal static string IllustratorFilesOpenFilter {
            get {
                return ResourceManager.GetString("IllustratorFilesOpenFilter", resourceCulture);
            }
        }
        
        internal static string IllustratorFilesOpenFilterName {
            get {
                return ResourceManager.GetString("IllustratorFilesOpenFilterName", resourceCulture);
            }
        }
        
        internal static string JobListXmlHeader {
            get {
                return ResourceManager.GetString("JobListXmlHeader", resourceCulture);
            }
        }
        
        internal static string JobListXmlParent {
            get {
                return ResourceManager.GetString("JobListXmlParent", resourceCulture);
            }
        }
        
        internal static string LaserPipeLineDelayHtm {
            get {
                return ResourceManager.GetString("LaserPipeLineDelayHtm", resourceCulture);
            }
        }
        
        internal static string LaserScanScriptFileExtension {
            get {
                return ResourceManager.GetString("LaserScanScriptFileExtension", resourceCulture);
            }
        }
        
        internal static string LaserSettingsFileExtention {
            get {
                return ResourceManager.GetString("LaserSettingsFileExtention", resourceCulture);
            }
        }
        
        internal static string LogoFileExtension {
            get {
                return ResourceManager.GetString("LogoFileExtension", resourceCulture);
            }
        }
        
        internal static string LogoFileFilter {
            get {
                return ResourceManager.GetString("LogoFileFilter", resourceCulture);
            }
        }
        
        internal static string MaterialLibray_ProfileFileExtension {
            get {
                return ResourceManager.GetString("MaterialLibray_ProfileFileExtension", resourceCulture);
            }
        }
        
        internal static string MicroSec {
            get {
                return ResourceManager.GetString("MicroSec", resourceCulture);
            }
        }
        
        internal static string ObjectTags_TreeExplorer_TagProjectRoot {
            get {
                return ResourceManager.GetString("ObjectTags_TreeExplorer_TagProjectRoot", resourceCulture);
            }
        }
        
        internal static string OvfFontExtension {
            get {
                return ResourceManager.GetString("OvfFontExtension", resourceCulture);
            }
        }
        
        internal static string OvfFontExtentionSearch {
            get {
                return ResourceManager.GetString("OvfFontExtentionSearch", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PinFalseState {
            get {
                object obj = ResourceManager.GetObject("PinFalseState", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PinInputTrueState {
            get {
                object obj = ResourceManager.GetObject("PinInputTrueState", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PinOutputTrueState {
            get {
                object obj = ResourceManager.GetObject("PinOutputTrueState", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PlotterFileExtension {
            get {
                return ResourceManager.GetString("PlotterFileExtension", resourceCulture);
            }
        }
        
        internal static string PlotterFilesOpenFilter {
            get {
                return ResourceManager.GetString("PlotterFilesOpenFilter", resourceCulture);
            }
        }
        
        internal static string PlotterFilesOpenFilterName {
            get {
                return ResourceManager.GetString("PlotterFilesOpenFilterName", resourceCulture);
            }
        }
        
        internal static string ProjectFileExtension {
            get {
                return ResourceManager.GetString("ProjectFileExtension", resourceCulture);
            }
        }
        
        internal static string ProjectFileExtensionWithoutDot {
            get {
                return ResourceManager.GetString("ProjectFileExtensionWithoutDot", resourceCulture);
            }
        }
        
        internal static string ScanMaster {
            get {
                return ResourceManager.GetString("ScanMaster", resourceCulture);
            }
        }
        
        internal static string ScanMaster_LaserSettingsFileExtension {
            get {
                return ResourceManager.GetString("ScanMaster_LaserSettingsFileExtension", resourceCulture);
            }
        }
        
        internal static string ScanMasterDesignerHelpStartUpPage {
            get {
                return ResourceManager.GetString("ScanMasterDesignerHelpStartUpPage", resourceCulture);
            }
        }
        
        internal static string ScanMasterDesignerManualFileName {
            get {
                return ResourceManager.GetString("ScanMasterDesignerManualFileName", resourceCulture);
            }
        }
        
        internal static string ScanMasterLaserPipelineDelayHelpPage {
            get {
                return ResourceManager.GetString("ScanMasterLaserPipelineDelayHelpPage", resourceCulture);
            }
        }
        
        internal static string ScanMasterLicenseFeatureInfoFileName {
            get {
                return ResourceManager.GetString("ScanMasterLicenseFeatureInfoFileName", resourceCulture);
            }
        }
        
        internal static string ScriptIntellisenseXmlFileName {
            get {
                return ResourceManager.GetString("ScriptIntellisenseXmlFileName", resourceCulture);
            }
        }
        
        internal static string ScriptName {
            get {
                return ResourceManager.GetString("ScriptName", resourceCulture);
            }
        }
        
        internal static string SoftwareLicenseXmlName {
            get {
                return ResourceManager.GetString("SoftwareLicenseXmlName", resourceCulture);
            }
        }
        
        internal static string SpiLaserDefaultWaveForm {
            get {
                return ResourceManager.GetString("SpiLaserDefaultWaveForm", resourceCulture);
            }
        }
        
        internal static string SPILaserName {
            get {
                return ResourceManager.GetString("SPILaserName", resourceCulture);
            }
        }
        
        internal static string StaticVectorImageFilterName {
            get {
                return ResourceManager.GetString("StaticVectorImageFilterName", resourceCulture);
            }
        }
        
        internal static string SupportedFileTypes {
            get {
                return ResourceManager.GetString("SupportedFileTypes", resourceCulture);
            }
        }
        
        internal static string SviAllFiles {
            get {
                return ResourceManager.GetString("SviAllFiles", resourceCulture);
            }
        }
        
        internal static string SviExtension {
            get {
                return ResourceManager.GetString("SviExtension", resourceCulture);
            }
        }
        
        internal static string SviExtensionWithOutStar {
            get {
                return ResourceManager.GetString("SviExtensionWithOutStar", resourceCulture);
            }
        }
        
        internal static string SviFileFilterName {
            get {
                return ResourceManager.GetString("SviFileFilterName", resourceCulture);
            }
        }
        
        internal static string TahomaFontName {
            get {
                return ResourceManager.GetString("TahomaFontName", resourceCulture);
            }
        }

        internal static string ThreadName_SplashScreenThread {
            get {
                return ResourceManager.GetString("ThreadName_SplashScreenThread", resourceCulture);
            }
        }
        
        internal static string UITagName_LaserPropertyExplorer_VisibleFalse {
            get {
                return ResourceManager.GetString("UITagName_LaserPropertyExplorer_VisibleFalse", resourceCulture);
            }
        }
        
        internal static string UITagName_LaserPropertyExplorer_VisibleTrue {
            get {
                return ResourceManager.GetString("UITagName_LaserPropertyExplorer_VisibleTrue", resourceCulture);
            }
        }
        
        internal static string UITagName_ScanImageEditor_CloningAction {
            get {
                return ResourceManager.GetString("UITagName_ScanImageEditor_CloningAction", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap ZoomComboZoomLevel100 {
            get {
                object obj = ResourceManager.GetObject("ZoomComboZoomLevel100", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
