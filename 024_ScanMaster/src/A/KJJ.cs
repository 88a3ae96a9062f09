/*
 * Exposes a set of read-only static string properties, each of which looks up one piece of text
 * through ResourceManager.GetString. Every getter builds its lookup key by calling XLK.A with a
 * fixed integer, passes that key together with iq to GetString, and returns the result unchanged.
 * Any exception raised along the way is handed to XMK.C and then rethrown to the caller. The code
 * here writes no state, so the properties can be read in any order, and each read repeats the full
 * lookup.
 */
using System;

namespace A {
    internal partial class KJJ {
        /// <summary>
        /// Every property in this class repeats this pattern. The getter has no backing field and
        /// no setter, so nothing is cached and callers cannot assign it. Only the integer passed to
        /// XLK.A differs between properties. The property name plays no part in the lookup, so
        /// renaming a property leaves its text unchanged, while changing its integer changes which
        /// key is looked up.
        /// </summary>
        internal static string RestartToApplyLicenseChanges {
            get {
                try {
                    // Evaluation runs left to right: ResourceManager is read first, then
                    // XLK.A(75983) is called, then iq is read, and only then does GetString run.
                    // If any earlier step throws, the later ones are skipped and control moves
                    // straight to the catch block below.
                    return ResourceManager.GetString(XLK.A(75983), iq);
                } catch (Exception ex) {
                    // XMK.C receives the exception object before any caller sees it. It runs only
                    // on this failure path, never when the lookup succeeds, and any value it
                    // returns is discarded.
                    XMK.C(ex);
                    // A bare throw rethrows the same exception object with its original stack
                    // trace, so the caller can still tell whether XLK.A, GetString or the
                    // ResourceManager read failed. If XMK.C itself throws, that newer exception
                    // leaves the getter instead and this rethrow is never reached.
                    throw;
                }
            }
        }
        /// <summary>
        /// The getter returns whatever GetString yields without checking it, so if the lookup
        /// produces null, the property returns null as well. Code that dereferences the result
        /// needs to allow for that.
        /// </summary>
        internal static string Scan3D_CreateNewModel {
            get {
                try {
                    // Because iq is read anew on every access, two reads of the same property can
                    // return different text if iq has changed in between. A caller that needs the
                    // text to stay fixed across a longer operation should keep the returned string
                    // rather than read the property again.
                    return ResourceManager.GetString(XLK.A(76040), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Each property stands on its own and none reads another, so reading one has no effect on
        /// the others.
        /// </summary>
        internal static string Scan3D_DeleteSection {
            get {
                try {
                    // The try block covers all three steps of the expression. A failure in reading
                    // ResourceManager, in XLK.A(76083) or in GetString is handled by the same
                    // catch, with no separate path for any one of them.
                    return ResourceManager.GetString(XLK.A(76083), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// To add a property, copy this getter whole, including the try and catch, so that its
        /// failures also pass through XMK.C; the integer given to XLK.A is what sets it apart.
        /// Every property shown here passes a different integer, and the integers rise in
        /// declaration order from 75983 to 84241.
        /// </summary>
        internal static string Scan3D_DeleteSectionMaxZInformation {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76124), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// A failed read leaves nothing behind: no flag or cached exception is stored. The next
        /// read of Scan3D_Engraving_DeleteSection runs XLK.A(76195) and GetString again from the
        /// start and may succeed or fail independently of the earlier attempt.
        /// </summary>
        internal static string Scan3D_Engraving_DeleteSection {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76195), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Scan3D_Engraving_NotUpdated {
            get {
                try {
                    // The string from GetString is returned exactly as produced. No trimming,
                    // substitution or formatting is applied here, so any placeholders or line
                    // breaks it holds reach the caller untouched.
                    return ResourceManager.GetString(XLK.A(76256), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Scan3D_Engraving_UpdateToModelHight {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76311), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Scan3D_SectioningOptions {
            get {
                try {
                    // Traced for Scan3D_SectioningOptions: ResourceManager is read, XLK.A(76382)
                    // yields a key, iq is read, and GetString(key, iq) produces the returned
                    // value. If XLK.A(76382) throws, GetString is never called, XMK.C gets that
                    // exception, and the same exception reaches the caller.
                    return ResourceManager.GetString(XLK.A(76382), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanDocumentGenerator_CouldnotLocateFontFile {
            get {
                try {
                    // A debugger that evaluates properties for display runs this getter in full.
                    // Inspecting these properties in a watch window therefore calls XLK.A and
                    // GetString, and XMK.C on failure, just as a normal read does.
                    return ResourceManager.GetString(XLK.A(76431), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Being internal and static, this property is reached as
        /// KJJ.ScanImage_ActiveImageNotMarkable from code in the same assembly, without an instance
        /// of KJJ.
        /// </summary>
        internal static string ScanImage_ActiveImageNotMarkable {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76520), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanImage_DeleteAssociatedImage {
            get {
                // The catch takes Exception, the base of every exception type, so any catchable
                // exception from this lookup passes through XMK.C before it leaves the getter.
                try {
                    return ResourceManager.GetString(XLK.A(76585), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanImageEditor_HatchShapesAreAssociatedMessage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76648), iq);
                } catch (Exception ex) {
                    // ex is used only as the argument to XMK.C. The rethrow below does not name
                    // it, so the object that leaves the getter is the one originally caught.
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanImageEditor_TextPropertyChanged {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76743), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_ChangedShapeDoesNotExists {
            get {
                // Nothing runs after GetString returns. On success, the read's only work is the
                // ResourceManager access and the XLK.A and GetString calls, repeated on every
                // read.
                try {
                    return ResourceManager.GetString(XLK.A(76814), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DeleteActiveEditor {
            get {
                try {
                    // Nothing in the getter chooses between keys or falls back to other text. A
                    // failed lookup never becomes a default string here; the caller gets either
                    // the value GetString returned or an exception.
                    return ResourceManager.GetString(XLK.A(76887), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DeleteActiveEditorAndAllOtherSelectedEditors {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(76946), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DeleteAllSelectedEditors {
            get {
                try {
                    // Because each read repeats the lookup, code that reads
                    // ScanMaster_DeleteAllSelectedEditors inside a loop makes one XLK.A call and
                    // one GetString call per iteration. Keeping the string in a local before the
                    // loop cuts this to one of each.
                    return ResourceManager.GetString(XLK.A(77057), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DeleteImage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77128), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DeleteScript {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77173), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_DoYouWantToDelete {
            get {
                try {
                    // The rethrow happens only after XMK.C returns, so any work XMK.C does
                    // finishes before the exception reaches the caller's own catch or finally
                    // blocks.
                    return ResourceManager.GetString(XLK.A(77220), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_EndOrdering {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77277), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_EnterNewName {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77322), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_LaserSettingsFileExtension {
            get {
                try {
                    // The returned text comes from the lookup, not from a constant in code.
                    // Changing what callers receive means changing what GetString finds for this
                    // key, not editing this getter.
                    return ResourceManager.GetString(XLK.A(77369), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_MarkingSequenceChange {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77444), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_Program_GCHandleException {
            get {
                try {
                    // XMK.C is called once per failing read. If a caller retries a read that keeps
                    // failing, XMK.C is called again on each attempt.
                    return ResourceManager.GetString(XLK.A(77509), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_ReverseMarkingDirection {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77582), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMaster_StartMarkingFromHere {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77651), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMasterDesignerApplicationName {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77714), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanMasterDesignerDemoVersionExtension {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77781), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_Project {
            get {
                try {
                    // The integer passed to XLK.A is a compile-time constant, so this property
                    // passes the same value on every read. Only XLK.A's handling of it and what
                    // ResourceManager and iq hold at the time can make results differ.
                    return ResourceManager.GetString(XLK.A(77858), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanActiveImage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77899), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanCompositeImage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(77956), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanEngraving {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78019), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanLayers {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78072), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanProject {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78119), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanSelectedCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78168), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanSelectedImage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78227), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanSelectedshapes {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78288), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanSurfaceMarking {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78351), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanningMode_ScanTray {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78414), iq);
                } catch (Exception ex) {
                    // Whatever iq holds at the moment of this read is what GetString receives. The
                    // getter does not retry with another value when the result is null.
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectFilter_LaserScanScript {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78457), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_Close {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78524), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_CloseAll {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78563), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_CloseButThis {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78608), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_Duplicate {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78661), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_MissingHardware {
            get {
                // If GetString throws for the key from XLK.A(78708), XLK.A has already completed.
                // The exception still passes to XMK.C and back out, and the property yields no
                // value.
                try {
                    return ResourceManager.GetString(XLK.A(78708), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ScanProjectVM_SaveHardware {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78767), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SegementationErrorDialog_NoShapesSelected {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78820), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SegementationErrorDialog_NumberOfSegments {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78903), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Select3DFilePage_SelectFile {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(78986), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ShowSegmentationAction_ChangreMaximumSegmentation {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79041), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SkipMarkingAction_SkipMarking {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79140), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_IncreasePitchValueFirst {
            get {
                try {
                    // Both the key step and the lookup happen inside one expression, so there is
                    // no intermediate variable to inspect. Splitting it into locals for debugging
                    // keeps the same order and catch coverage, as long as the locals stay inside
                    // the try.
                    return ResourceManager.GetString(XLK.A(79199), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_InnerRadiusLessThanOuterRadius {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79272), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_OuterRadiusGreaterThanInnerRadius {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79359), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_ReduceOuterRadiusFirst {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79452), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_ResetInnerRadiusToPreviousValue {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79523), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_ResetOuterRadiusToPreviousValue {
            get {
                try {
                    // Moving the return outside the try would let exceptions from XLK.A or
                    // GetString bypass XMK.C. The whole expression must stay within the try for
                    // this property to behave like the others.
                    return ResourceManager.GetString(XLK.A(79612), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralEditor_ResetPitchToPreviousValue {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79701), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralInsertingAction_CenterPoint {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79778), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SpiralInsertingAction_OuterRadius {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79845), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SQLQueryEditor_ColumnName {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(79912), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SQLQueryEditor_CombineOption {
            get {
                // Writing throw ex; here instead of throw; would reset the stack trace to this
                // getter, hiding where in XLK.A or GetString the failure began.
                try {
                    return ResourceManager.GetString(XLK.A(79963), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SQLQueryEditor_Condition {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80020), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SQLQueryEditor_Operation {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80069), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SQLQueryEditor_Value {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80118), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string SufaceMarking_RegenerateProjection {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80159), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TheApplicationMayBecomeNonResponsiveDueToTheResultingRasterImageSize {
            get {
                try {
                    // The integer 80228 is the only input specific to this property. The key XLK.A
                    // returns for it goes straight into GetString with no check of its own.
                    return ResourceManager.GetString(XLK.A(80228), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tiling_RemoveSynchronizationMessage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80366), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingAddAllTilesToProjectWarningMessage {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80437), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_BreakLine {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80518), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_DeleteLine {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80581), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_DeleteVertex {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80646), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_HideCellNumbers {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80715), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_JoinVertex {
            get {
                try {
                    // Reading this property twice in a row, with no change to iq or to what
                    // ResourceManager holds, runs the same steps with the same inputs. The getter
                    // adds nothing that would make the two results differ.
                    return ResourceManager.GetString(XLK.A(80790), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TilingGridCopyEditing_ShowCellNumbers {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80855), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_CannotParseValues {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80930), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddAllExcludeEmptyTiles {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(80981), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddAllTiles {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81066), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddCellsToProject {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81127), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddColumn {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81200), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddRow {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81257), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuAddTile {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81308), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuCellScan {
            get {
                // A caller that catches the exception from this property receives the object XMK.C
                // was given, not a wrapper, since the catch creates no new exception.
                try {
                    return ResourceManager.GetString(XLK.A(81361), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuConvertToMosaicGrid {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81416), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuDeleteColumn {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81493), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuDeleteRow {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81556), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuEditCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81613), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_ContextMenuMoveXYTable {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81668), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_InvalideArgumentCount {
            get {
                try {
                    // The getter has one exit on success, the return inside the try, and one on
                    // failure, the rethrow. No path leaves it without either a GetString result or
                    // an exception.
                    return ResourceManager.GetString(XLK.A(81729), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemBottomToTop {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81788), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemCellScandirection {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81843), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemHorizontal {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81910), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemHorizontalSerpentine {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(81963), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemLeftToRight {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82036), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemLowerLeftCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82091), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemLowerRightCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82150), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemRightToLeft {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82211), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemStartingFrom {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82266), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemTopToBottom {
            get {
                try {
                    // There is no finally block, so nothing runs after a successful return, and on
                    // failure nothing runs after XMK.C except the rethrow itself.
                    return ResourceManager.GetString(XLK.A(82323), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemUpperLeftCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82378), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemUpperRightCell {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82437), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemVertical {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82498), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_MenuItemVerticalSerpentine {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82547), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_UseEqualColumnWidth {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82616), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tilling_UseEqualRowWidth {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82671), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TillingAutomation_ErrorMsg_DeviceNotConnected {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82720), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TillingAutomation_ErrorMsg_ExceedRenameLimit {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82811), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Tillling_NoXYTableAssociated {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82900), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_Devices {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(82957), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_EngravedLayers {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83004), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_LaserProperties {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83065), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_Output {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83128), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_ProjectExplorer {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83173), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_Properties {
            get {
                try {
                    // Removing a property affects only callers that name it. Because no property
                    // reads another, the rest keep working unchanged.
                    return ResourceManager.GetString(XLK.A(83236), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_ScriptHelp {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83289), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string ToolWindow_Name_ShapeTree {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83342), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Transformation_Xoffset {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83393), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Transformation_Xreference {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83438), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Transformation_Yoffset {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83489), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Transformation_Yreference {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83534), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string Transformation_Zoffset {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83585), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TrayAutomation_UnitLabel {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83630), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TrayView_MultipleCells {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83679), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string TwoDScanProjTypeMgr_MissingUnicodeSubRanges {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83724), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string UploadJobDialog_InvalidFileName {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83811), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VectorImageInsertingAction_SpecifyLocation {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83874), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VectorImageInsertingAction_SpecifySize {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(83959), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VelocityCompensationMode_Disabled {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(84036), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VelocityCompensationMode_DutyCycle {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(84103), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VelocityCompensationMode_Frequency {
            get {
                try {
                    return ResourceManager.GetString(XLK.A(84172), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
        internal static string VelocityCompensationMode_Power {
            get {
                try {
                    // VelocityCompensationMode_Power, the last property, passes the largest
                    // integer in the class, 84241. Like the rest, its result depends on what XLK.A
                    // returns for that integer and on iq at the moment of reading.
                    return ResourceManager.GetString(XLK.A(84241), iq);
                } catch (Exception ex) {
                    XMK.C(ex);
                    throw;
                }
            }
        }
    }
}
