namespace A {
    using System;
    
    
    // The undo texts the cutter compensation edit action names, read from the designer's string
    // resource as the other texts of this class are.
    internal partial class MJJ {
        
        internal static string UndoRedoToken_MoveShape {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_MoveShape", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string UndoRedoToken_RotateShape {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_RotateShape", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
        
        internal static string UndoRedoToken_UnhotspottedEditActionBase_MoveShape {
            get {
                try {
                    return ResourceManager.GetString("UndoRedoToken_UnhotspottedEditActionBase_MoveShape", resourceCulture);
                } catch (global::System.Exception __fault_exception_temp) { ExceptionReporter.Report(__fault_exception_temp); throw; }
            }
        }
    }
}
