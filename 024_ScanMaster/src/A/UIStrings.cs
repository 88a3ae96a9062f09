namespace A {
    using System;
    using System.Diagnostics;
    using System.CodeDom.Compiler;
    using System.Resources;
    using System.Globalization;
    using System.ComponentModel;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    internal class UIStrings {
        
        private static ResourceManager resourceMan;
        
        private static CultureInfo resourceCulture;
        
        internal UIStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                try {
                    if ((resourceMan == null)) {
                        ResourceManager temp = new ResourceManager(QOK.A(153742), typeof(UIStrings).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                try {
                    return resourceCulture;
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
            set {
                try {
                    resourceCulture = value;
                }
                catch(System.Exception _) {
                    QPK.A(_, value);
                    throw;
                }
            }
        }
        
        internal static string Align_AlignBottomEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141737), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_AlignCenters {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141782), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_AlignLeftEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141819), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_AlignRightEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141860), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_AlignTopEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141903), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_CentersHorizontally {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141942), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Align_CentersVertically {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(141993), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Arc3Pt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153753), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string ArcCSEA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153766), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string ArcSCEA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153781), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string ArcSEC {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153796), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Array_PolarArray {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142040), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Array_RectangularArray {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142073), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_DataBaseConnectivity {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142118), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_DllAutomation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142181), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_ScriptAssistant {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142230), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_SyncMaster {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142283), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_Tiling {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142326), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Automation_TrayMarking {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142361), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Barcode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142406), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_Import2DImage {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142421), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_Import3DModel {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142476), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_ImportScript {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142531), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_Model3D {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142584), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_Script {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142627), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BasicElements_TwoDImage {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142668), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string BezierPath {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142715), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Circle2Pt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142736), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Circle3Pt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153809), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string CircleCD {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153828), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string CircleCR {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153845), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string CircleTTR {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153862), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string CircumscribeSymmetricPolygon {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142755), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Delay {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142835), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Dot {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142846), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string DrillShape {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(135142), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string DrillShapeUnScaled {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153881), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EllipseAB {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153918), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EllipseCAB {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153937), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EllipticalArcABSAEA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153958), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EllipticalArcCABSAEA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(153997), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EngravingSimulation_Start {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142880), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string EngravingSimulation_Stop {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142931), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string FreehandPath {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(142980), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Hardware_Hardware {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143005), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Hatch_HelixHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143040), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Hatch_LineHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143073), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Hatch_OffsetHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143104), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Hatch_OffsetInOut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143139), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string HorizontallyDistribute_Centers {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143174), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string HorizontallyDistribute_LeftEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143235), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string HorizontallyDistribute_RightEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143300), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Image {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(91195), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string ImageUnscaled {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154038), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Line {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(91535), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Line2Pt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143367), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string LineSLA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154065), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Logo {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(91615), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string LogoUnScaled {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154080), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string MakeSameSize_SameHeight {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143382), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string MakeSameSize_SameSize {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143429), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string MakeSameSize_SameWidth {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143472), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Align {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143517), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Download {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143544), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Pause {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143577), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Repeat {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(150208), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Start {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143604), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Stop {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143631), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Marking_Trace {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143656), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Measure_Linear {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143683), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_AreaOperations {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(136896), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_AreaOperations_Difference {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143712), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_AreaOperations_Intersection {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143777), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_AreaOperations_Union {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143846), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Break {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143901), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Bridge {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143926), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Chamfer {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143953), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Divide {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(143982), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Explode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144009), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Explode_Primitives {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144038), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Extend {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144089), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Fillet {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144116), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Group {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144143), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Join {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144168), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Modify_Trim {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144191), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_CutterCompensation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144214), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_DirectionalOptimize {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144269), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_LeadInLeadOut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144326), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_MarkingOrder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144371), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_MarkingQuality {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144414), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_NickSupport {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144461), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_PathOptimize {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144502), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_PercSupport {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144545), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_RemoveOverlaps {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144586), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_ShowJumps {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144633), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Optimize_SimplifyPolylines {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144670), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Path {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144723), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string PathText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144732), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string PolylineLA {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154105), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string PolylinePoints {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154126), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Primitives_Box {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144749), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Primitives_Cone {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144778), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Primitives_Cylinder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144809), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Primitives_Sphere {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144848), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Processes_Engraving {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144883), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Processes_SurfaceMarking {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144922), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Project {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(129055), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Rectangle {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(92921), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Script_Comment {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(144971), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Script_Find {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145000), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Script_Goto {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145023), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Script_Replace {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145046), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Script_Uncomment {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145075), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SelectedProjectElement {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(129070), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SelectionInSelectedProjectElement {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(129115), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidEditing_Common {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145108), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidEditing_Cut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145147), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidEditing_Fuse {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145180), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_FaceExtrusion {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145215), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_FaceRevolve {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145274), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_Fillet {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145329), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_SelectionMode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145374), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_SelectionMode_Edges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145433), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_SelectionMode_Faces {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145504), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_SelectionMode_Neutral {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145575), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SolidOperations_SelectionMode_Vertices {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145650), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Spacing_HorizontallyEvenly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145727), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Spacing_VerticallyEvenly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145780), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Spiral {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145829), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Copy {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145842), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Cut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145869), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Delete {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145894), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Export {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145925), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_New {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145956), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Open {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(145981), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Paste {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146008), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Redo {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146037), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Save {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146064), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_SaveAs {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146091), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_SelectShape {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146122), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Standard_Undo {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146163), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SurfaceMarking_Add2DImage {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146190), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string SurfaceMarking_Apply {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146241), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string TextHorizontal {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146282), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string ThreeDModel_Lighting {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146311), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_DirectionalOptimization {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146352), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_Explode {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146431), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_JoinOperation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146478), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_PathOptimization {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146537), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_ShowCutterCompensation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146602), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_ShowJumps {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146679), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_CellMode_ShowMarkingOrder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146730), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_DirectionalOptimization {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146795), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_JoinOperation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146856), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_PathOptimization {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146897), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_ShowCutterCompensation {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(146944), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_ShowJumps {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147003), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Tiling_ShowMarkingOrder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147036), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147083), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror_FlipHorizontal {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147116), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror_FlipVertical {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147179), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror_MirrorOnGivenAxis {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147238), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror_MirrorOnXAxis {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147307), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Mirror_MirrorOnYAxis {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147368), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Move {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147429), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_MoveToOrigin {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147458), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Rotate {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147503), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transform_Scale {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147536), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147567), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Back {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147616), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Bottom {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147675), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_CenterX {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147738), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_CenterY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147803), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_CenterZ {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147868), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Front {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147933), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Left {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(147994), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Right {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148053), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Aligning_Top {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148114), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_FaceOrientedAlignment {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148171), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Mirror {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148246), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Move {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148291), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveOnCanvas {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148332), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148389), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfBack {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148446), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfBottom {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148529), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfBoundingBox {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148616), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfFront {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148713), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfLeft {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148798), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfRight {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148881), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_MoveToOrigin_CenterOfTop {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(148966), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Rotate {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149047), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_RotateOnCTransformations_RotateOnCanvas {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(154155), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string Transformations_Scale {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149153), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string VerticallyDistribute_BottomEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149196), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string VerticallyDistribute_Centers {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149261), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string VerticallyDistribute_TopEdges {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149318), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_EngravedObjects_BoundaryAndHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149377), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_EngravedObjects_BoundaryOnly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149452), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_EngravedObjects_HatchOnly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149519), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_FitToAll {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149580), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_FitToSelected {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149607), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_Pan {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149644), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_Rotate {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149661), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_ShowField {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149684), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_SurfacemarkingObjects_MappedImageOnly {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149713), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_SurfacemarkingObjects_ShapeAndBoundingBox {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149798), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_SurfacemarkingObjects_ShapeAndMappedImage {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149891), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_ZoomIn {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(149984), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_ZoomOut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(150007), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string View_ZoomWindow {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(150032), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string WaitForIO {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(150063), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
        
        internal static string WritePort {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(150082), resourceCulture);
                }
                catch(System.Exception _) {
                    QPK.C(_);
                    throw;
                }
            }
        }
    }
}
