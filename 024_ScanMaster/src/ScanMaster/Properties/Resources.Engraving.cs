namespace ScanMaster.Properties
{
    /// <summary>
    /// The texts the 3D engraving editor writes into its scripts and intellisense, as the surface
    /// marking editor writes its own: the script chunks' names, the invocation of the process's
    /// script, its layers' vector image names and its before and after layer functions.
    /// </summary>
    internal partial class Resources
    {
        internal static class Strings_Script
        {
            /// <summary>
            /// The scan document's own method that records a key and value with it, and the key
            /// that marks the script block an engraving opens.
            /// </summary>
            internal static string ScanDocument_StartScriptBlock_Method => "AddMetaData";

            internal static string ScanDocument_StartScriptBlock_Method_Arg => "ScriptBlock";

            internal static string ScriptFileExtension => "_MSoS";

            internal static string Main => "ExecuteMOSScriptsInEngraving_";

            /// <summary>
            /// {0} the process's name.
            /// </summary>
            internal static string RunInvokationFormat => "ImageControl.ExecuteScript(\"{0}_MOS\")";

            /// <summary>
            /// {0} the process's name, {1} the section, {2} the layer.
            /// </summary>
            internal static string EngravingLayerNameFormat => "{0}_{1}_{2}";

            /// <summary>
            /// {0} the function's name.
            /// </summary>
            internal static string BeforeLayerParameter => "EditorFunctionScripts.{0}(layer3D);\r\n";

            internal static string AfterLayerParameter => "\r\n    EditorFunctionScripts.{0}(layer3D);\r\n";

            /// <summary>
            /// {0} the process's name, {1} the function's name.
            /// </summary>
            internal static string Invoke3DBeforeLayerOperationFormat => "// BeforeLayerFunction {1} to Engraving {0}\r\n";

            /// <summary>
            /// {0} the function's name.
            /// </summary>
            internal static string Invoke3DAfterLayerOperationFormat => "// AfterLayerFunction {0}\r\n";

            internal static string ThreeDEngravingScriptTemplateResourceLocation => "ScanMaster.Scan3D.Resources.MarkingProcessTemplate_Engraving.txt";
        }

        internal static class Strings_Intellisense
        {
            /// <summary>
            /// The templates of a new before and after layer function.
            /// </summary>
            internal static string Default_BeforeLayerFunctionName => "ScanMaster.Scan3D.Resources.BeforeLayerFunction_MakeNew.txt";

            internal static string Default_AfterLayerFunctionName => "ScanMaster.Scan3D.Resources.AfterLayerFunction_MakeNew.txt";

            internal static string Signature_ThreeDEngravingParameterType => "ThreeDEngravingParameter";
        }

        internal static class Strings_IntellisenseDescription
        {
            internal static string StructOperations_ThreeDEngravingParameter => "The parameters of a 3D engraving process.";
        }
    }
}
