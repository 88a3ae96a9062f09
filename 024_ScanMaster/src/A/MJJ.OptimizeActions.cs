namespace A {
    using System;
    
    
    // The layer names the percussion optimizer gives its rows, read from the designer's string
    // resource as the other texts of this class are.
    internal partial class MJJ {
        
        internal static string PercOptLayer_HorizontalScanLineLayerName {
            get {
                try {
                    return ResourceManager.GetString("PercOptLayer_HorizontalScanLineLayerName", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string PercOptLayer_VerticalScanLineLayerName {
            get {
                try {
                    return ResourceManager.GetString("PercOptLayer_VerticalScanLineLayerName", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string PercOptLayer_AngledScanLineLayerName {
            get {
                try {
                    return ResourceManager.GetString("PercOptLayer_AngledScanLineLayerName", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
    }
}
