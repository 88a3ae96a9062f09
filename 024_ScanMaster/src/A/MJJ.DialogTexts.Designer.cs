namespace A {
    using System;
    
    
    internal partial class MJJ {
        
        internal static string DynamicUIData_Comment_ScanDynamicText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(8658), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_Comment_ScanExplodedShape {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(8733), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_Comment_ScanGroup {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(8812), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_Comment_ScanLine {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(8875), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_Comment_ScanPolyline {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(8936), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CompositeImageTreeExplorer_ImagePropertyChanged {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9005), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_CustomTextEditingAction_AdjustTextBox {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9128), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_CustomTextEditingAction_TextEditingAdjustTextBox {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9231), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_EmbedsAFontRange {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9356), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TextHeightBit {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9465), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TextHeightInch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9568), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TextHeightMm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9673), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TreeNodeHelix {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9774), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TreeNodeLine {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9877), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TreeNodeOffset {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(9978), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_TreeNodeOffsetInOut {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10083), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditingDialog_VariableTagDescription {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10198), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleDoubleFillComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10319), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchThreeTimesComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10459), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchTwoTimesComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10609), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleSerpentineComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10755), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleSerpentineConnectedComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(10895), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_LoadLineStyleUnidirectionalComboText {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11053), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_OVFFontsComboItem {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11201), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_SelectFontToolTip {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11310), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_SelectFontTypeToolTip {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11419), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_TTFFontsComboItem {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11536), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CustomTextEditngDialog_ZoomToolTip {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11645), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_CycleTimeInSeconds {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11742), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_D {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11807), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DD {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11870), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDD {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(11935), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDDD {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12002), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDDDDDMMMMYYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12071), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDDDDDMMMYYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12160), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDMMMYYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12247), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDMMYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12326), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDMMYY1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12399), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDMMYYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12474), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DDMMYYYY1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12551), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DMYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12630), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DMYY1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12699), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DMYYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12770), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DMYYYY1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12843), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_DOY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12918), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_h {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(12985), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_H1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13048), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hh {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13113), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_HH1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13178), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13245), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmm1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13314), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_HHmm2 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13385), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_HHmm3 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13456), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmmss {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13527), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmmss1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13600), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_HHmmss2 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13675), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_HHmmss3 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13750), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmmsstt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13825), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hhmmtt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13902), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(13975), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hm1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14040), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hms {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14107), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hms1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14174), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_hmstt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14243), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_M {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14314), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_m1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14377), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_MM {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14442), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_mm1 {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14507), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_MMM {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14574), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_MMMM {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14641), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_s {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14710), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_ss {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14773), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_tt {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14838), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_YY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14903), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DateTImeFormats_YYYY {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(14968), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_DynamicLaserPropertyAddDialog_LaserProfile {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15037), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_EntityRenameDialog_Role {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15150), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_EntityRenameDialog_User {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15225), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_ExplodedShapeScriptCommand_Comment_Scanning {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15300), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FileTreeExplorer_RootNode_MaterialLibrary {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15415), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FileTreeExplorer_RootNode_NewFolder {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15526), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FormBarcode_HatchStyleDot {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15625), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FormBarcode_HatchStyleHelix {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15704), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FormBarcode_HatchStyleLine {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15787), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_FormBarcode_PreviewNotAvailableLable {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15868), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_General_ApplicationPreferences {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(15969), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Bit {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16058), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_BitsPerMs {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16109), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Cm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16172), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_CmPerSec {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16221), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_DefaultImageNamePrefix {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16282), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_DefaultScriptNamePrefix {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16371), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_FilesNameForFilter {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16462), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Inch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16543), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Inches {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16596), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_InchsPerSec {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16653), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_InchWithinBrackets {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16720), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_LaserSettings {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16801), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_General_MaterialLibrarySettings {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16872), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_General_MeterialLibrarySettings {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(16963), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_milimeters {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17054), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Millimeters {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17119), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Mm {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17186), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_MmPerSec {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17235), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_General_ScriptConfiguration {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17296), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Undefined {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17379), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_UnitInch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17442), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_General_Varies {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17503), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemDoubleFill {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17560), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemHatch2Times {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17665), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemHatch3Times {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17772), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemSerpentine {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17879), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemSerpentineConnected {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(17984), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUiData_HatchEditingDialog_ComboItemUnidirectional {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18107), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_HatchEditingDialog_HelixHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18220), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_HatchEditingDialog_InOutHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18307), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_HatchEditingDialog_LineHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18394), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_HatchEditingDialog_OffsetHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18479), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_HatchEditingDialog_OffsetInOutHatch {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18568), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_ImageScript_Comment_RepeatSomeTimes {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18667), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_ImageScript_Comment_SetImageLaserProperties {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18766), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_ImageScript_Comment_SetImageUnits {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18881), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_InvalidPulseWaveform {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(18976), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
        
        internal static string DynamicUIData_LaserPropertyExplore_PulsePeriodLabel {
            get {
                try {
                    return ResourceManager.GetString(QOK.A(19045), eh);
                } catch (Exception e)
				{
					QPK.C(e);
					throw;
				}
            }
        }
    }
}
