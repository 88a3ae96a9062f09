#pragma warning disable 1591

namespace A {
    internal partial class YWI {
        
        internal static string TrayAutomation_UnitLabel {
            get {
                try {
                    // The integer passed to EYJ.A is the only thing that differs between these
                    // getters, so each property must keep its own distinct argument. Whatever
                    // GetString yields for that key is returned as is, with no fallback text.
                    return ResourceManager.GetString(EYJ.A(82810), YWI.ik);
                }
                catch (global::System.Exception e) {
                    // EZJ.C sees the exception before it leaves the getter, so the caller and
                    // EZJ.C both observe the same failure.
                    EZJ.C(e);
                    // A bare throw rethrows the caught exception with its original stack trace,
                    // unlike throw e, which would restart the trace here.
                    throw;
                }
            }
        }
        
        internal static string TrayView_MultipleCells {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(82859), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string TwoDScanProjTypeMgr_MissingUnicodeSubRanges {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(82904), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string UploadJobDialog_InvalidFileName {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(82991), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VectorImageInsertingAction_SpecifyLocation {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(83054), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VectorImageInsertingAction_SpecifySize {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(83139), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VelocityCompensationMode_Disabled {
            get {
                try {
                    // Like the other getters, this one rethrows after calling EZJ.C, so a failed
                    // lookup still reaches the caller as an exception rather than as an empty
                    // string.
                    return ResourceManager.GetString(EYJ.A(83216), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VelocityCompensationMode_DutyCycle {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(83283), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VelocityCompensationMode_Frequency {
            get {
                try {
                    return ResourceManager.GetString(EYJ.A(83352), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
        
        internal static string VelocityCompensationMode_Power {
            get {
                try {
                    // The setting names ending in Disabled, DutyCycle, Frequency and Power each
                    // have their own property, and each one repeats the same lookup independently.
                    return ResourceManager.GetString(EYJ.A(83421), YWI.ik);
                }
                catch (global::System.Exception e) {
                    EZJ.C(e);
                    throw;
                }
            }
        }
    }
}

#pragma warning restore 1591
