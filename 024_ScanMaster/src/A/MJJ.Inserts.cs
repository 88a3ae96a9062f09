namespace A {
    using System;
    
    
    // The names the drill shape insert gives the layers it splits a drill file into, and the
    // delimiter between a layer's name and a shape's name, read from the designer's string
    // resource as the other texts of this class are.
    internal partial class MJJ {
        
        internal static string DrillShapeInsertingAction_SplitedLayerForMappedShapeName {
            get {
                try {
                    return ResourceManager.GetString("DrillShapeInsertingAction_SplitedLayerForMappedShapeName", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string DrillShapeInsertingAction_SplitedLayerForUnmappedShapeName {
            get {
                try {
                    return ResourceManager.GetString("DrillShapeInsertingAction_SplitedLayerForUnmappedShapeName", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string DrillShapeInsertingAction_LayerNameAndShapeNameDelimeter {
            get {
                try {
                    return ResourceManager.GetString("DrillShapeInsertingAction_LayerNameAndShapeNameDelimeter", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
    }
}
