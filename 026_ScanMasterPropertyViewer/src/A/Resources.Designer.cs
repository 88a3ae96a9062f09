namespace A {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                try {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ZVK.A(60279), typeof(Resources).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                try {
                    return resourceCulture;
                }
                catch (Exception e) {
                    ZWK.C(e);
                    throw;
                }
            }
            set {
                try {
                    resourceCulture = value;
                }
                catch (Exception e) {
                    ZWK.A(e, value);
                    throw;
                }
            }
        }

        internal static string DynamicUIData_FileTreeExplorer_RootNode_NewFolder {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60290), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string Entity_LaserProfile {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60389), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string Entity_MaterialLibraryFile {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60428), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string Entity_MaterialLibraryFolder {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60481), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string Entity_Name {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(19678), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_ErrorsInLaserPropertiesFound {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60538), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_FilePermissionError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60613), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileAlreadyExist {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60670), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileDoesNotExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60737), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileImportingErrorOccured {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60806), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileIOException {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60891), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileNameEmpty {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(60956), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileReadOnly {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61017), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_FileTypeNotSupported {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61076), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_InvalidFileNameOrFormat {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61151), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LaserError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61232), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LaserPropertyExplorer_VariableNameAlreadyUsed {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61271), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LayerPropertyDialog_InvalidCharactersInLayerName {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61380), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LayerPropertyDialog_LayerNameEmpty {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61495), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LayerPropertyDialog_StartsWithNumericCharacters {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61582), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MaterialError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61695), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MaterialLibrary_VariableNameStartWithNumber {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61740), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61845), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(61964), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62096), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62252), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_ProcessError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62402), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileDoesNotExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62445), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileIsReadOnlyOrHidden {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62480), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileTreeExplorer_DoYouWantToDeleteTheFolder {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62525), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileTreeExplorer_DoYouWantToDeleteTheProfile {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62612), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileTreeExplorer_WindowsRecervedDeviceName {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62701), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string FileTypeNotSupported {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62786), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string HatchProfileRoot {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62827), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string LaserProfile_LoadImageFilter {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62860), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string LaserVaribleRenameDialog_LaserProfileNameEmpty {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(62917), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MarkSpeed {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63010), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_Add {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63029), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_AddNewMaterial {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63068), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_AddNewProcess {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63129), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_CouldNotCompleteOperation {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63188), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_CouldNotSaveDueToAccessException {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63271), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_CouldNotSaveDueToError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63368), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_DirectoryAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63445), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_Edit {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63522), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_FileNameIsEmpty {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63563), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_FileNameShouldNotContainFollowingChars {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63626), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_InvalidCharatersOnName {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63735), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_InvalidLaserProperties {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63812), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_LaserMissingError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63889), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_LibraryLoadingError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(63956), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_MatchesFound {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64027), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_MaterialAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64084), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_MaterialList {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64159), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_MaterialMissingError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64216), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_NameStartWithNumber {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64289), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_NoMatchesFound {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64360), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_NoProfileSeletedMessage {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64421), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_NotAValidPictureFile {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64500), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_OneMatchFound {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64573), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_ProcessAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64632), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_ProcessList {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64705), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_ProcessMissingError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64760), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_ProfileAlreadyExists {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64831), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_Rename {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64904), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_RenameTheMaterial {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(64949), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_RenameTheProcess {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65016), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SaveMessage {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65081), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SearchKeywordAny {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65136), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SelecProcess {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65201), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SelectAFolderMessage {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65258), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SelectALaser {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65331), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SelectMaterial {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65388), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_SpecifiAFileNameMessage {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65449), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibrary_WindowsReservedFileName {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65528), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialLibraryRoot {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65607), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialListEditor_DoYouWantToRemoveTheMaterial {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65646), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string MaterialListEditor_DoYouWantToRemoveTheProcess {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65741), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string NameOfFileSavedWithError {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65834), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string OpenFileDialog_LoadImage {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65883), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string RemoveThisFolderFromProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65932), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }

        internal static string ShowThisFolderInProfileMenu {
            get {
                try {
                    return ResourceManager.GetString(ZVK.A(65995), resourceCulture);
                }
                catch (Exception ex) {
                    ZWK.C(ex);
                    throw;
                }
            }
        }
    }
}
