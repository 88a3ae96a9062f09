/*
 * Supplies localized text for the property viewer's labels, prompts and error messages by looking
 * up named entries in the assembly's embedded resources. Every string property reads through one
 * shared ResourceManager, created the first time it is requested, and passes the static Culture
 * value along. Setting Culture therefore changes the language of every later lookup. Callers need
 * no setup: the first property read builds the manager. The class keeps no copy of any returned
 * text, so each read calls GetString again.
 */
namespace A {
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class PUK {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs. From then on it holds the single
        /// manager that every property below uses for the rest of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null unless Culture is assigned. GetString treats a null culture as the calling thread's
        /// CurrentUICulture, so by default each thread gets text in its own UI language.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so an instance carries no state. The constructor is internal,
        /// which lets code in this assembly create an instance, but nothing here does.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PUK() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Every string property goes through this getter, so the first text lookup anywhere in
            // the class creates the manager, not merely loading the class.
            get {
                // The manager is built only when the field is still empty. Once it is set, later
                // reads skip this block and return the same instance.
                if ((resourceMan == null)) {
                    // The base name "A.PUK" must match the embedded resource's manifest name in
                    // this assembly. If it does not, construction still succeeds, but the first
                    // GetString call throws MissingManifestResourceException because no neutral
                    // resources can be found. Culture-specific satellite assemblies are located
                    // relative to this assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("A.PUK", typeof(PUK).Assembly);
                    // The field is assigned only after the constructor returns, so a reader never
                    // sees a partly built manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns only what was last assigned. It does not report the thread culture that
                // lookups fall back to when this is null.
                return resourceCulture;
            }
            set {
                // The value takes effect on the next property read in any thread, because the
                // field is static. For example, after setting a culture of de-DE, a lookup tries
                // de-DE resources, then de, then the neutral set. Assigning null restores
                // per-thread CurrentUICulture lookups.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property follows the same pattern: pass a fixed key and the shared culture to
        /// GetString. Only the string literal matters for the lookup, so renaming the property is
        /// harmless, but the literal must match a resource entry exactly. Matching is
        /// case-sensitive unless IgnoreCase is set on the manager. A key with no entry yields null,
        /// not an exception.
        /// </summary>
        internal static string DynamicUIData_FileTreeExplorer_RootNode_NewFolder {
            get {
                // The result is the resource text as stored. No formatting, trimming or null
                // substitution happens here, so callers receive null if the entry is absent in
                // every culture along the fallback chain.
                return ResourceManager.GetString("DynamicUIData_FileTreeExplorer_RootNode_NewFolder", resourceCulture);
            }
        }
        
        internal static string Entity_LaserProfile {
            get {
                return ResourceManager.GetString("Entity_LaserProfile", resourceCulture);
            }
        }
        
        internal static string Entity_MaterialLibraryFile {
            get {
                return ResourceManager.GetString("Entity_MaterialLibraryFile", resourceCulture);
            }
        }
        
        internal static string Entity_MaterialLibraryFolder {
            get {
                return ResourceManager.GetString("Entity_MaterialLibraryFolder", resourceCulture);
            }
        }
        
        internal static string Entity_Name {
            get {
                return ResourceManager.GetString("Entity_Name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error texts are returned like any other entry. If the stored text has composite-format
        /// placeholders, the caller must supply them. This class never calls string.Format.
        /// </summary>
        internal static string ErrorMsg_ErrorsInLaserPropertiesFound {
            get {
                return ResourceManager.GetString("ErrorMsg_ErrorsInLaserPropertiesFound", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_FilePermissionError {
            get {
                return ResourceManager.GetString("ErrorMsg_FilePermissionError", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_FileAlreadyExist {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        /// Independent of the FileDoesNotExists entry further down. The two keys are looked up
        /// separately, so editing or translating one leaves the other unchanged.
        /// </summary>
        internal static string ErrorMsg_General_FileDoesNotExists {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileDoesNotExists", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_FileImportingErrorOccured {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileImportingErrorOccured", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_FileIOException {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileIOException", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_FileNameEmpty {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileNameEmpty", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_FileReadOnly {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate from the plain FileTypeNotSupported key below. Both entries must be translated
        /// on their own for each culture.
        /// </summary>
        internal static string ErrorMsg_General_FileTypeNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_General_FileTypeNotSupported", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_General_InvalidFileNameOrFormat {
            get {
                return ResourceManager.GetString("ErrorMsg_General_InvalidFileNameOrFormat", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_LaserError {
            get {
                return ResourceManager.GetString("ErrorMsg_LaserError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this reads resourceCulture when the getter runs, not when the
        /// class loads. Text obtained before a Culture change keeps its old language.
        /// </summary>
        internal static string ErrorMsg_LaserPropertyExplorer_VariableNameAlreadyUsed {
            get {
                return ResourceManager.GetString("ErrorMsg_LaserPropertyExplorer_VariableNameAlreadyUsed", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_InvalidCharactersInLayerName {
            get {
                return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_InvalidCharactersInLayerName", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_LayerNameEmpty {
            get {
                return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_LayerNameEmpty", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_LayerPropertyDialog_StartsWithNumericCharacters {
            get {
                return ResourceManager.GetString("ErrorMsg_LayerPropertyDialog_StartsWithNumericCharacters", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_MaterialError {
            get {
                return ResourceManager.GetString("ErrorMsg_MaterialError", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_MaterialLibrary_VariableNameStartWithNumber {
            get {
                return ResourceManager.GetString("ErrorMsg_MaterialLibrary_VariableNameStartWithNumber", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is used exactly as written in the resource file. Correcting its spelling
        /// here alone would break the lookup and return null.
        /// </summary>
        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu {
            get {
                return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key must match its resource entry exactly, spelling included, or the property
        /// returns null.
        /// </summary>
        internal static string ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu {
            get {
                return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu {
            get {
                // The two literals are joined at compile time with no separator, so the lookup key
                // is the single unbroken name. A space or line break added at the split point
                // would change the key and make GetString return null.
                return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileM" +
                        "enu", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu {
            get {
                // Appending an empty literal leaves the key identical to the text before the plus
                // sign. It has no effect on the lookup.
                return ResourceManager.GetString("ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu" +
                        "", resourceCulture);
            }
        }
        
        internal static string ErrorMsg_ProcessError {
            get {
                return ResourceManager.GetString("ErrorMsg_ProcessError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looked up under its own key, distinct from ErrorMsg_General_FileDoesNotExists. A culture
        /// may translate one and not the other, in which case only the untranslated one falls back
        /// to neutral text.
        /// </summary>
        internal static string FileDoesNotExists {
            get {
                return ResourceManager.GetString("FileDoesNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the current culture's resources lack this key, the lookup moves to the parent culture
        /// and then to the neutral set. A missing translation shows neutral text rather than
        /// failing.
        /// </summary>
        internal static string FileIsReadOnlyOrHidden {
            get {
                return ResourceManager.GetString("FileIsReadOnlyOrHidden", resourceCulture);
            }
        }
        
        internal static string FileTreeExplorer_DoYouWantToDeleteTheFolder {
            get {
                return ResourceManager.GetString("FileTreeExplorer_DoYouWantToDeleteTheFolder", resourceCulture);
            }
        }
        
        internal static string FileTreeExplorer_DoYouWantToDeleteTheProfile {
            get {
                return ResourceManager.GetString("FileTreeExplorer_DoYouWantToDeleteTheProfile", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is the only link to the resource entry. Its spelling must stay in step
        /// with the resource file.
        /// </summary>
        internal static string FileTreeExplorer_WindowsRecervedDeviceName {
            get {
                return ResourceManager.GetString("FileTreeExplorer_WindowsRecervedDeviceName", resourceCulture);
            }
        }
        
        /// <summary>
        /// An entry separate from ErrorMsg_General_FileTypeNotSupported. Which of the two a caller
        /// shows is decided outside this class.
        /// </summary>
        internal static string FileTypeNotSupported {
            get {
                return ResourceManager.GetString("FileTypeNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is handed over unchecked. Whatever structure the consuming code parses out of
        /// it must be kept in every translated copy of this entry, because a culture-specific entry
        /// replaces the neutral one wholesale.
        /// </summary>
        internal static string LaserProfile_LoadImageFilter {
            get {
                return ResourceManager.GetString("LaserProfile_LoadImageFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from MaterialLibraryRoot. The two can differ per culture even though both
        /// are fetched the same way.
        /// </summary>
        internal static string LaserRecipeRoot {
            get {
                return ResourceManager.GetString("LaserRecipeRoot", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must match the resource entry exactly, spelling included, or the result
        /// is null.
        /// </summary>
        internal static string LaserVaribleRenameDialog_LaserProfileNameEmpty {
            get {
                return ResourceManager.GetString("LaserVaribleRenameDialog_LaserProfileNameEmpty", resourceCulture);
            }
        }
        
        internal static string MarkSpeed {
            get {
                return ResourceManager.GetString("MarkSpeed", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_Add {
            get {
                return ResourceManager.GetString("MaterialLibrary_Add", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_AddNewMaterial {
            get {
                return ResourceManager.GetString("MaterialLibrary_AddNewMaterial", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_AddNewProcess {
            get {
                return ResourceManager.GetString("MaterialLibrary_AddNewProcess", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message texts are fetched per read. Showing one message several times performs several
        /// lookups against the manager's loaded resource sets.
        /// </summary>
        internal static string MaterialLibrary_CouldNotCompleteOperation {
            get {
                return ResourceManager.GetString("MaterialLibrary_CouldNotCompleteOperation", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_CouldNotSaveDueToAccessException {
            get {
                return ResourceManager.GetString("MaterialLibrary_CouldNotSaveDueToAccessException", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_CouldNotSaveDueToError {
            get {
                return ResourceManager.GetString("MaterialLibrary_CouldNotSaveDueToError", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_DirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("MaterialLibrary_DirectoryAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_Edit {
            get {
                return ResourceManager.GetString("MaterialLibrary_Edit", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_FileNameIsEmpty {
            get {
                return ResourceManager.GetString("MaterialLibrary_FileNameIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any list of characters inside this text is static resource content. It is not built from
        /// the file system's actual invalid-character set.
        /// </summary>
        internal static string MaterialLibrary_FileNameShouldNotContainFollowingChars {
            get {
                return ResourceManager.GetString("MaterialLibrary_FileNameShouldNotContainFollowingChars", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_InvalidCharatersOnName {
            get {
                return ResourceManager.GetString("MaterialLibrary_InvalidCharatersOnName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like its neighbours, this performs no validation itself. It only supplies the wording a
        /// caller shows after its own checks fail.
        /// </summary>
        internal static string MaterialLibrary_InvalidLaserProperties {
            get {
                return ResourceManager.GetString("MaterialLibrary_InvalidLaserProperties", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_LaserMissingError {
            get {
                return ResourceManager.GetString("MaterialLibrary_LaserMissingError", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_LibraryLoadingError {
            get {
                return ResourceManager.GetString("MaterialLibrary_LibraryLoadingError", resourceCulture);
            }
        }
        
        /// <summary>
        /// MatchesFound, OneMatchFound and NoMatchesFound are three independent keys. Choosing
        /// among them by result count is left to the caller, since this class does no count-based
        /// selection.
        /// </summary>
        internal static string MaterialLibrary_MatchesFound {
            get {
                return ResourceManager.GetString("MaterialLibrary_MatchesFound", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_MaterialAlreadyExists {
            get {
                return ResourceManager.GetString("MaterialLibrary_MaterialAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_MaterialList {
            get {
                return ResourceManager.GetString("MaterialLibrary_MaterialList", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_MaterialMissingError {
            get {
                return ResourceManager.GetString("MaterialLibrary_MaterialMissingError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Independent of ErrorMsg_MaterialLibrary_VariableNameStartWithNumber above. Each must
        /// exist in the resources for its own lookup to return text.
        /// </summary>
        internal static string MaterialLibrary_NameStartWithNumber {
            get {
                return ResourceManager.GetString("MaterialLibrary_NameStartWithNumber", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_NoMatchesFound {
            get {
                return ResourceManager.GetString("MaterialLibrary_NoMatchesFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns null, not an empty string, when the key is absent from every culture in the
        /// fallback chain. Callers that concatenate the result then get no text for it.
        /// </summary>
        internal static string MaterialLibrary_NoProfileSeletedMessage {
            get {
                return ResourceManager.GetString("MaterialLibrary_NoProfileSeletedMessage", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_NotAValidPictureFile {
            get {
                return ResourceManager.GetString("MaterialLibrary_NotAValidPictureFile", resourceCulture);
            }
        }
        
        /// <summary>
        /// A distinct entry from MatchesFound. Each must be kept and translated separately.
        /// </summary>
        internal static string MaterialLibrary_OneMatchFound {
            get {
                return ResourceManager.GetString("MaterialLibrary_OneMatchFound", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_ProcessAlreadyExists {
            get {
                return ResourceManager.GetString("MaterialLibrary_ProcessAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_ProcessList {
            get {
                return ResourceManager.GetString("MaterialLibrary_ProcessList", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_ProcessMissingError {
            get {
                return ResourceManager.GetString("MaterialLibrary_ProcessMissingError", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_ProfileAlreadyExists {
            get {
                return ResourceManager.GetString("MaterialLibrary_ProfileAlreadyExists", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_Rename {
            get {
                return ResourceManager.GetString("MaterialLibrary_Rename", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_RenameTheMaterial {
            get {
                return ResourceManager.GetString("MaterialLibrary_RenameTheMaterial", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_RenameTheProcess {
            get {
                return ResourceManager.GetString("MaterialLibrary_RenameTheProcess", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups here never write to resources. Changing this text means editing the resource
        /// file and rebuilding, not assigning to the property, which has no setter.
        /// </summary>
        internal static string MaterialLibrary_SaveMessage {
            get {
                return ResourceManager.GetString("MaterialLibrary_SaveMessage", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_SearchKeywordAny {
            get {
                return ResourceManager.GetString("MaterialLibrary_SearchKeywordAny", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must match the resource entry character for character, spelling
        /// included.
        /// </summary>
        internal static string MaterialLibrary_SelecProcess {
            get {
                return ResourceManager.GetString("MaterialLibrary_SelecProcess", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_SelectAFolderMessage {
            get {
                return ResourceManager.GetString("MaterialLibrary_SelectAFolderMessage", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_SelectALaser {
            get {
                return ResourceManager.GetString("MaterialLibrary_SelectALaser", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_SelectMaterial {
            get {
                return ResourceManager.GetString("MaterialLibrary_SelectMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must match the resource entry exactly, spelling included, or the
        /// property returns null.
        /// </summary>
        internal static string MaterialLibrary_SpecifiAFileNameMessage {
            get {
                return ResourceManager.GetString("MaterialLibrary_SpecifiAFileNameMessage", resourceCulture);
            }
        }
        
        internal static string MaterialLibrary_WindowsReservedFileName {
            get {
                return ResourceManager.GetString("MaterialLibrary_WindowsReservedFileName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read through the same shared manager and culture as every other entry. It has no special
        /// handling despite being a root label.
        /// </summary>
        internal static string MaterialLibraryRoot {
            get {
                return ResourceManager.GetString("MaterialLibraryRoot", resourceCulture);
            }
        }
        
        /// <summary>
        /// MaterialListEditor prompts are fetched fresh per read. A dialog built before a Culture
        /// change keeps the wording it already received.
        /// </summary>
        internal static string MaterialListEditor_DoYouWantToRemoveTheMaterial {
            get {
                return ResourceManager.GetString("MaterialListEditor_DoYouWantToRemoveTheMaterial", resourceCulture);
            }
        }
        
        internal static string MaterialListEditor_DoYouWantToRemoveTheProcess {
            get {
                return ResourceManager.GetString("MaterialListEditor_DoYouWantToRemoveTheProcess", resourceCulture);
            }
        }
        
        /// <summary>
        /// Any file name this message refers to is not inserted here. The property returns only the
        /// stored text.
        /// </summary>
        internal static string NameOfFileSavedWithError {
            get {
                return ResourceManager.GetString("NameOfFileSavedWithError", resourceCulture);
            }
        }
        
        internal static string OpenFileDialog_LoadImage {
            get {
                return ResourceManager.GetString("OpenFileDialog_LoadImage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with ShowThisFolderInProfileMenu, but the two are looked up independently.
        /// Nothing forces them to share a language if Culture changes between reads.
        /// </summary>
        internal static string RemoveThisFolderFromProfileMenu {
            get {
                return ResourceManager.GetString("RemoveThisFolderFromProfileMenu", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last entry follows the same rule as every other: one GetString call with a fixed key
        /// and the current static culture. Adding an entry means adding the key to the resource
        /// file and a property here whose literal matches it exactly.
        /// </summary>
        internal static string ShowThisFolderInProfileMenu {
            get {
                return ResourceManager.GetString("ShowThisFolderInProfileMenu", resourceCulture);
            }
        }
    }
}
