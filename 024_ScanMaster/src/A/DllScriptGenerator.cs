using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using DLLReader;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PropertyStrings = ScanMaster.PropertyView.Properties.ResourceMessage;
using MemberType = System.Reflection.MemberTypes;

namespace A
{
    /// <summary>
    /// Provides functionality to generate scripts for a DLL automation object based on its metadata and
    /// configuration.
    /// </summary>
    /// <remarks>This static class constructs scripts from .NET DLL metadata for scanning automation purposes.
    /// All methods operate on a DllManipulationObject instance or on its classes. Any exception is traced and
    /// rethrown.</remarks>
    internal static class DllScriptGenerator
    {
        /// <summary>
        /// Adds a custom scanning script chunk to the specified scan document using the setup script generated from
        /// the given DLL automation object.
        /// </summary>
        /// <param name="dllAutomationObject">The DLL automation object containing the variable name and the members used to
        /// build the script.</param>
        /// <param name="scanDocument">The scan document to which the scanning script chunk will be added.</param>
        internal static void AddScanngingScriptChunkBlock(DllManipulationObject dllAutomationObject, ScanDocument scanDocument)
        {
            // Starts empty rather than null so the trace in the catch block has a defined header
            // even if formatting fails.
            string scriptChunkBlockHeader = string.Empty;
            try
            {
                // FormatInvariant fills {0} with the variable name, so the chunk header declares
                // one CscriptChunk named after the DLL automation object.
                scriptChunkBlockHeader = "\n var {0} = new CscriptChunk(\"Custom Scanning\");\n ".FormatInvariant(dllAutomationObject.VariableName);
                // The whole setup script is built before the chunk is added, so a failure during
                // generation leaves the document's script list unchanged.
                scanDocument.Scripts.Add(new ScanningScriptChunk(scriptChunkBlockHeader, GenerateSetUpScript(dllAutomationObject)));
            }
            catch (Exception ex)
            {
                // Traces the inputs and the partial header, then rethrows with "throw;" so the
                // caller sees the original stack trace.
                TraceCollector.Trace(ex, dllAutomationObject, scanDocument, scriptChunkBlockHeader);
                throw;
            }
        }

        /// <summary>
        /// Generates the complete script that describes, loads and sets up the DLL of the specified automation object.
        /// </summary>
        /// <param name="dllAutomationObject">The automation object containing class and member information used to create the script.</param>
        /// <returns>A string containing the generated script.</returns>
        public static string GenerateSetUpScript(DllManipulationObject dllAutomationObject)
        {
            // Declared outside the try so the catch block can trace whatever text was built before
            // a failure, or null if construction itself failed.
            StringBuilder setupScriptBuilder = null;
            try
            {
                setupScriptBuilder = new StringBuilder();

                //Add the default header
                setupScriptBuilder.AppendLineInvariant(GenerateScriptHeaderCode());

                //Add Meta Script.
                BuildDLLMetaTable(dllAutomationObject, setupScriptBuilder);
                // Class meta tables come after the DLL meta table and before the member setup and
                // load sections, so the generated script describes each class before it creates
                // instances or invokes anything.
                BuildClassMetaTable(dllAutomationObject, setupScriptBuilder);

                //Add the member set up script.
                BuildMemberSetUpScript(dllAutomationObject, setupScriptBuilder);

                //Add Load DLL script.
                BuildDLLLoadScript(dllAutomationObject, setupScriptBuilder);

                //Add Create Instance script.
                BuildCreateInstanceScript(dllAutomationObject, setupScriptBuilder);

                //Add Static Function
                BuildStaticMethodInvokeScript(dllAutomationObject, setupScriptBuilder);

                //Add Functions Setup
                BuildMethodSetUpScript(dllAutomationObject, setupScriptBuilder);

                //Add Properties Setup
                BuildPropertiesSetUpScript(dllAutomationObject, setupScriptBuilder);

                // Sections appear in the returned text in the order of the calls above; moving a
                // call moves its statements in the generated script.
                return setupScriptBuilder.ToString();

            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, dllAutomationObject, setupScriptBuilder);
                throw;
            }
        }

        #region Private Methods
        /// <summary>
        /// Generates the header code for a script, defining a tuple for each data type with its index.
        /// </summary>
        /// <returns>A string containing the script header code.</returns>
        private static string GenerateScriptHeaderCode()
        {
            // Indices start at zero and follow the order in which Enum.GetNames returns the
            // DotNetDataType names, which is the order of the underlying values.
            var parameterIndex = 0;
            var headerCode = string.Empty;
            string[] dataTypes = null;
            try
            {
                // The single tuple variable is declared once and reassigned on every line that
                // follows, so the header holds one assignment per data type.
                headerCode = "Tuple<object,int,Type> tuple; \n";
                dataTypes = Enum.GetNames(typeof(DLLReader.DotNetDataType));

                for (int i = 0; i < (dataTypes.Length); i++)
                {
                    var dataType = dataTypes[i];
                    // With three enum names the output is three assignment lines whose indices are
                    // 0, 1 and 2, each passing the name to Type.GetType.
                    headerCode = headerCode + $"tuple = Tuple.Create<object,int,System.Type>(null, {parameterIndex.ToString(CultureInfo.InvariantCulture)}, Type.GetType(\"{ dataType}\"));\n";
                    parameterIndex = parameterIndex + 1;
                }

                return headerCode;
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, parameterIndex, headerCode, dataTypes);
                throw;
            }
        }

        /// <summary>
        /// Appends the DLL meta table script, holding the variable name and the DLL file path, to the provided StringBuilder.
        /// </summary>
        /// <param name="automationObject">The automation object containing the DLL file path and variable name.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script lines will be appended.</param>
        private static void BuildDLLMetaTable(DllManipulationObject automationObject, StringBuilder stringBuilder)
        {
            try
            {
                // Backslashes are doubled so the file path survives as an escaped string literal
                // inside the generated script. For example, C:\Libs\My.dll becomes
                // C:\\Libs\\My.dll.
                stringBuilder.AppendLineInvariant(PropertyStrings.DllMetaTableScript, automationObject.VariableName, automationObject.FilePath.Replace("\\", "\\\\"));
                
                // A blank line separates the meta table from the next section.
                stringBuilder.AppendLine();
                
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Appends metadata tables for all classes contained in the specified DLL automation object to the provided
        /// StringBuilder.
        /// </summary>
        /// <param name="automationObject">The automation object containing namespaces and classes for which metadata tables are to be generated.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated metadata tables will be appended.</param>
        private static void BuildClassMetaTable(DllManipulationObject automationObject, StringBuilder stringBuilder)
        {
            try
            {

                // One class meta table per class across all namespaces, in namespace order and
                // then class order.
                foreach (ClassNamespace classnamespace in automationObject.NamespaceList)
                {
                    foreach (DllClass dllClass in classnamespace.ClassList)
                    {
                        // The method table is filled in from the third argument and the property
                        // table from the fourth, both built only from the non-static properties of
                        // the class.
                        stringBuilder.AppendLineInvariant(PropertyStrings.ClassMetaTableScript, automationObject.VariableName
                        , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName)
                        , assignMethodMetaTable(dllClass, automationObject.VariableName)
                        , assignPropertyMetaTable(dllClass, automationObject.VariableName));
                        stringBuilder.AppendLine();
                    }
                }

            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Appends the member set up script, holding the function scripts and the instance meta table of each class,
        /// to the provided StringBuilder.
        /// </summary>
        /// <param name="automationObject">The automation object containing namespaces and classes.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script will be appended.</param>
        private static void BuildMemberSetUpScript(DllManipulationObject automationObject, StringBuilder stringBuilder)
        {
            try
            {
                foreach (ClassNamespace classnamespace in automationObject.NamespaceList)
                {
                    foreach (DllClass dllClass in classnamespace.ClassList)
                    {
                        // One member setup block per class. It combines the instance method
                        // function scripts with the class's instance meta table.
                        stringBuilder.AppendLineInvariant(PropertyStrings.MemberSetUpScript, automationObject.VariableName
                        , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName)
                        , assignFunctionScripts(dllClass, automationObject.VariableName)
                        , assignInstanceMetaTable(dllClass, automationObject.VariableName));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Builds the property metadata entries of the selected writable properties of the specified class.
        /// </summary>
        /// <param name="automationObject">The DLL class whose selected properties are described.</param>
        /// <param name="propertyName">The variable name used in the generated entries.</param>
        /// <returns>A string containing the property metadata entries, or a stub if no properties are selected.</returns>
        private static object assignPropertyMetaTable(DllClass automationObject, string propertyName)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();
                // Only non-static properties count. The list below uses the same filter, so index
                // i refers to the same property in both.
                var selectedMethodCount = automationObject.SelectedMembers.OfType<ClassProperty>().Where(m => !m.IsStatic).Count();

                List<ClassProperty> selectedProperties = automationObject.SelectedMembers.OfType<ClassProperty>()
                                                                                         .Where(p => !p.IsStatic)
                                                                                         .ToList();

                // With no instance properties selected, the result is a fixed placeholder text
                // instead of a brace-wrapped list.
                if (selectedMethodCount == 0)
                {
                    stringBuilder.Append("{Initial method stub - Must not be empty}");
                }
                else
                {

                    for (int i = 0; i < selectedMethodCount; i++)
                    {
                        if (i == 0)
                        {
                            // The doubled brace is an escaped "{" in the format string. It opens
                            // the list that the closing "}" below ends.
                            stringBuilder.AppendLineInvariant("{{new CpropertyMetaData(null, true, false, \"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }
                        else if (i > 0 && i <= selectedMethodCount - 1)
                        {
                            stringBuilder.AppendLineInvariant("new CpropertyMetaData(null, true, false,\"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }

                        // Every property contributes two entries. The second one carries the
                        // variable name and the data type when the property is writable, and an
                        // empty Void entry otherwise.
                        if (selectedProperties[i].CanWrite)
                        {
                            stringBuilder.AppendLineInvariant("new CpropertyMetaData(null, true, false, \"{0}\", \"{1}\",DotNetDataType.{2})", propertyName, selectedProperties[i].PropertyDataType, selectedProperties[i].PropertyDataType);
                        }
                        else
                        {
                            stringBuilder.AppendLineInvariant("new CpropertyMetaData(null, true, false, string.Empty, \"void\", DotNetDataType.Void)");
                        }
                    }

                    // Two blank lines come before the closing brace of the list.
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append("}");
                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, propertyName, stringBuilder);
                throw;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds the method metadata entries of the selected readable properties of the specified class.
        /// </summary>
        /// <param name="automationObject">The DLL class whose selected properties are described.</param>
        /// <param name="propertyName">The variable name used in the generated entries.</param>
        /// <returns>A string containing the method metadata entries, or a stub if no properties are selected.</returns>
        private static object assignMethodMetaTable(DllClass automationObject, string propertyName)
        {
            StringBuilder stringBuilder = null;

            try
            {
                stringBuilder = new StringBuilder();
               // Uses the same non-static property filter as the property table. The method table
               // therefore has exactly as many property-based rows as the property table.
               var selectedMethodCount = automationObject.SelectedMembers.OfType<ClassProperty>().Where(m => !m.IsStatic).Count();

               List<ClassProperty> selectedProperties = automationObject.SelectedMembers.OfType<ClassProperty>().Where(p => !p.IsStatic).ToList();
                
                if (selectedMethodCount == 0)
                {
                    stringBuilder.Append("{Initial method stub - Must not be empty}");
                }
                else
                {
                    for (int i = 0; i < selectedMethodCount; i++)
                    {
                        if (i == 0)
                        {
                            // The doubled brace is an escaped "{" that opens the list closed
                            // further down.
                            stringBuilder.AppendLineInvariant("{{new CpropertyMetaData(null, true, false, \"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }
                        else if (i > 0 && i <= selectedMethodCount - 1)
                        {
                            stringBuilder.AppendLineInvariant("new CpropertyMetaData(null, true, false,\"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }

                        // Readable properties get a method metadata entry. Non-readable ones get
                        // an empty Void entry, so the row count per property stays at two.
                        if (selectedProperties[i].CanRead)
                        {
                            stringBuilder.AppendLineInvariant("new CmethodMetaData(null, true, false, \"{0}\", \"{1}\",DotNetDataType.{2})", propertyName, selectedProperties[i].PropertyDataType, selectedProperties[i].PropertyDataType);
                        }
                        else
                        {
                            stringBuilder.AppendLineInvariant("new CmethodMetaData(null, true, false, string.Empty, \"void\", DotNetDataType.Void)");
                        }
                    }

                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append("}");
                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, propertyName, stringBuilder);
                throw;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Generates a script snippet to load the DLL of the specified DLL manipulation object and appends it
        /// to the provided StringBuilder.
        /// </summary>
        /// <param name="dllAutomationObject">The object containing the file path and variable name for the DLL to be loaded.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script will be appended.</param>
        private static void BuildDLLLoadScript(DllManipulationObject dllAutomationObject, StringBuilder stringBuilder)
        {
            try
            {
                // The backslashes in the path are doubled for the same reason as in the DLL meta
                // table. The argument order here is path first, then variable name, which is the
                // reverse of the meta table call.
                stringBuilder.AppendLineInvariant(PropertyStrings.DllInitializeScript, dllAutomationObject.FilePath.Replace("\\", "\\\\"), dllAutomationObject.VariableName);
                stringBuilder.AppendLine();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, dllAutomationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Generates and appends script code to create instances of all selected constructors for each class in the
        /// specified DLL automation object.
        /// </summary>
        /// <remarks>Only selected constructors are processed. The instances are numbered per class.</remarks>
        /// <param name="dllAutomationObject">The automation object containing class and constructor metadata.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script lines will be appended.</param>
        private static void BuildCreateInstanceScript(DllManipulationObject dllAutomationObject, StringBuilder stringBuilder)
        {
            try
            {
                //Create instances for all constructors.
                foreach (ClassNamespace classnamespace in dllAutomationObject.NamespaceList)
                {
                    foreach (DllClass dllClass in classnamespace.ClassList)
                    {
                        // The instance number restarts at 1 for every class, so the constructors
                        // of each class are numbered 1, 2, 3 and so on in selection order.
                        int instanceCount = 1;
                        var indexString = string.Empty;

                        // Only selected members of constructor type produce instance creation
                        // lines. All other selected members are ignored here.
                        foreach (var _member in dllClass.SelectedMembers)
                        {
                            if (_member.MemberType == MemberType.Constructor)
                            {
#pragma warning disable S1854 // Unused assignments should be removed
                                ClassConstructor constructor = (ClassConstructor)_member;
#pragma warning restore S1854 // Unused assignments should be removed

                                if (instanceCount != 0)
                                {
                                    // With two selected constructors the suffixes are "1" and "2".
                                    indexString = instanceCount.ToString(CultureInfo.InvariantCulture);
                                }


                                // A parameterless constructor gets an empty parameter list and an
                                // empty tuple argument. GetDataTypeIndexTuple is only called when
                                // there is at least one parameter.
                                if (constructor.ParameterTypes.Count == 0)
                                {
                                    stringBuilder.AppendLineInvariant(PropertyStrings.CreateInstanceScript, dllAutomationObject.VariableName
                                                                                                          , dllClass.ClassName
                                                                                                          , GetInstanceIndex(constructor.ParameterTypes.Count)
                                                                                                          , indexString
                                                                                                          , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName)
                                                                                                          , String.Empty);

                                }
                                else
                                {
                                    stringBuilder.AppendLineInvariant(PropertyStrings.CreateInstanceScript, dllAutomationObject.VariableName
                                                                                                          , dllClass.ClassName
                                                                                                          , GetInstanceIndex(constructor.ParameterTypes.Count)
                                                                                                          , indexString
                                                                                                          , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName)
                                                                                                          , GetDataTypeIndexTuple(constructor.ParameterTypes, 1));
                                }


                                stringBuilder.AppendLine();


                                // The count advances only for constructors, so the numbering has
                                // no gaps caused by other member types.
                                instanceCount = instanceCount + 1;
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, dllAutomationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Generates and appends code for invoking the selected static methods of the classes within the specified
        /// DLL automation object.
        /// </summary>
        /// <param name="dllAutomationObject">The automation object containing class and method metadata used for script generation.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated code will be appended.</param>
        private static void BuildStaticMethodInvokeScript(DllManipulationObject dllAutomationObject, StringBuilder stringBuilder)
        {
            try
            {
                //Create scripts for all static methods.
                foreach (ClassNamespace classnamespace in dllAutomationObject.NamespaceList)
                {
                    foreach (DllClass dllClass in classnamespace.ClassList)
                    {
                        // Only static methods are invoked here. Instance methods are handled
                        // through the function scripts in the member setup section.
                        List<ClassMethod> selectedMethods = (from method in dllClass.SelectedMembers.OfType<ClassMethod>()
                                                             where method.IsStatic == true
                                                             select method).ToList();

                        foreach (ClassMethod method in selectedMethods)
                        {

                            if (method.ParameterTypes.Count != 0)
                            {
                                // The argument order must match the placeholders of
                                // PropertyStrings.StaticMethodScript: class name, method name,
                                // return type, parameter list, variable name, short class name and
                                // parameter tuples.
                                stringBuilder.AppendLineInvariant(PropertyStrings.StaticMethodScript, dllClass.ClassName
                                                                                                      , method.Name
                                                                                                      , method.MethodReturnType
                                                                                                      , GetInstanceIndex(method.ParameterTypes.Count)
                                                                                                      , dllAutomationObject.VariableName
                                                                                                      , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName)
                                                                                                      , GetDataTypeIndexTuple(method.ParameterTypes, 1));


                            }
                            else if (method.ParameterTypes.Count == 0)
                            {
                                // A method without parameters passes empty strings for both the
                                // parameter list and the tuple slot.
                                stringBuilder.AppendLineInvariant(PropertyStrings.StaticMethodScript, dllClass.ClassName
                                                                                                      , method.Name
                                                                                                      , method.MethodReturnType
                                                                                                      , String.Empty
                                                                                                      , dllAutomationObject.VariableName
                                                                                                      , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName), String.Empty);

                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, dllAutomationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Appends the method set up call for the DLL automation object to the provided StringBuilder.
        /// </summary>
        /// <param name="automationObject">The automation object whose variable name is used.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script will be appended.</param>
        private static void BuildMethodSetUpScript(DllManipulationObject automationObject, StringBuilder stringBuilder)
        {
            try
            {
                // Emitted once for the whole DLL automation object, while property setup is
                // emitted once per class.
                stringBuilder.AppendLineInvariant("{0}.SetUpMethods();", automationObject.VariableName);
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Appends the property set up call for each class of the DLL automation object to the provided StringBuilder.
        /// </summary>
        /// <param name="automationObject">The automation object containing namespaces and classes.</param>
        /// <param name="stringBuilder">The StringBuilder instance to which the generated script will be appended.</param>
        private static void BuildPropertiesSetUpScript(DllManipulationObject automationObject, StringBuilder stringBuilder)
        {
            try
            {
                foreach (ClassNamespace classnamespace in automationObject.NamespaceList)
                {
                    foreach (DllClass dllClass in classnamespace.ClassList)
                    {
                        // One SetUpProperties call per class, keyed by the class name without its
                        // namespace.
                        stringBuilder.AppendLineInvariant("{0}.SetUpProperties(\"{1}\");", automationObject.VariableName
                            , DllHelper.GetClassNameWithoutNamespace(dllClass.ClassName));
                    }
                }
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Builds the instance meta table script of the specified class.
        /// </summary>
        /// <param name="automationObject">The DLL class whose selected properties are described.</param>
        /// <param name="variableName">The variable name of the DLL automation object.</param>
        /// <returns>A string containing the instance meta table script.</returns>
        private static string assignInstanceMetaTable(DllClass automationObject, string variableName)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();
                // The leading tab indents the instance meta table inside the member setup block.
                stringBuilder.Append('\t');
                // The property entries fill the third placeholder and the method entries fill the
                // fourth.
                stringBuilder.AppendLineInvariant(PropertyStrings.InstanceMetaTableScript, variableName
                    , DllHelper.GetClassNameWithoutNamespace(automationObject.ClassName)
                    , assignInstancePropertyMetaTable(automationObject, variableName)
                    , assignInstanceMethodMetaTable(automationObject, variableName));
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, variableName, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Builds the instance property metadata entries of the selected writable properties of the specified class.
        /// </summary>
        /// <param name="automationObject">The DLL class whose selected properties are described.</param>
        /// <param name="propertyName">The variable name used in the generated entries.</param>
        /// <returns>A string containing the instance property metadata entries.</returns>
        private static string assignInstancePropertyMetaTable(DllClass automationObject, string propertyName)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();

                // Counts only non-static properties, with the same filter as the list below, so
                // the indices match.
                var selectedMethodCount = automationObject.SelectedMembers.OfType<ClassProperty>().Where(m => !m.IsStatic).Count();

                List<ClassProperty> selectedProperties = automationObject.SelectedMembers.OfType<ClassProperty>().Where(p => !p.IsStatic).ToList();

                // With no properties selected, the result is three tabs and no brackets.
                if (selectedMethodCount == 0)
                {
                    stringBuilder.Append('\t', 3);
                    stringBuilder.Append(string.Empty);
                }
                else
                {
                    for (int i = 0; i < selectedMethodCount; i++)
                    {
                        if (i == 0)
                        {
                            stringBuilder.Append('\t', 3);
                            // The square bracket opens the list, and the first entry is the Void
                            // entry for the first property.
                            stringBuilder.AppendLineInvariant("[new DLLReader.CpropertyMetaData(this,false,false,\"{0}\",\"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }
                        else if (i > 0 && i <= selectedMethodCount - 1)
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("new DLLReader.CpropertyMetaData(this,false,false, \"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }

                        if (selectedProperties[i].CanWrite)
                        {
                            stringBuilder.Append('\t', 3);
                            // Both placeholders named {0} receive the variable name, so it appears
                            // after "instance" and as the quoted name. {1} receives the property
                            // data type.
                            stringBuilder.AppendLineInvariant("new DLLReader.CpropertyMetaData(this,instance{0},false,false, \"{0}\",\"void\",DotNetDataType.{1})", propertyName, selectedProperties[i].PropertyDataType);
                        }
                        else
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("new DLLReader.CpropertyMetaData(this, false, false, string.Empty, \"void\", DotNetDataType.Void)");
                        }
                    }

                    // The closing bracket is preceded by two indented blank lines.
                    stringBuilder.Append('\t', 3);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append('\t', 3);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append('\t', 3);
                    stringBuilder.Append("]");
                }

                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, propertyName, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Builds the instance method metadata entries of the selected readable properties of the specified class.
        /// </summary>
        /// <param name="automationObject">The DLL class whose selected properties are described.</param>
        /// <param name="propertyName">The variable name used in the generated entries.</param>
        /// <returns>A string containing the instance method metadata entries.</returns>
        private static object assignInstanceMethodMetaTable(DllClass automationObject, string propertyName)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();

                // Uses the same filter as the instance property table, so both tables describe the
                // same properties in the same order.
                var selectedMethodCount = automationObject.SelectedMembers.OfType<ClassProperty>().Where(m => !m.IsStatic).Count();

                List<ClassProperty> selectedProperties = automationObject.SelectedMembers.OfType<ClassProperty>().Where(p => !p.IsStatic).ToList();

                if (selectedMethodCount == 0)
                {
                    stringBuilder.Append('\t', 3);
                    stringBuilder.Append(string.Empty);
                }
                else
                {
                    for (int i = 0; i < selectedMethodCount; i++)
                    {
                        if (i == 0)
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("[new DLLReader.CpropertyMetaData(this,false,false,\"{0}\",\"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }
                        else if (i > 0 && i <= selectedMethodCount - 1)
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("new DLLReader.CpropertyMetaData(this,false,false, \"{0}\", \"void\",DotNetDataType.Void),", selectedProperties[i].Name);
                        }

                        // Readable properties get an instance method entry. Non-readable ones get
                        // an empty Void entry, so each property always yields two rows.
                        if (selectedProperties[i].CanRead)
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("new DLLReader.CmethodMetaData(this,instance{0},false,false, \"{0}\", \"void\",DotNetDataType.{1})", propertyName, selectedProperties[i].PropertyDataType);
                        }
                        else
                        {
                            stringBuilder.Append('\t', 3);
                            stringBuilder.AppendLineInvariant("new DLLReader.CmethodMetaData(this, false, false, string.Empty, \"void\", DotNetDataType.Void)");
                        }
                    }

                    stringBuilder.Append('\t', 3);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append('\t', 3);
                    stringBuilder.AppendLineInvariant(string.Empty);
                    stringBuilder.Append('\t', 3);
                    stringBuilder.Append("]");
                }

                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, propertyName, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Generates the list of data type parameters for a method with the specified number of parameters.
        /// </summary>
        /// <param name="methodTypeCount">The number of parameters.</param>
        /// <returns>A string containing the parameter list, or an empty string if there are no parameters.</returns>
        private static string GetInstanceIndex(int methodTypeCount)
        {
            StringBuilder returnTypes = null;
            try
            {
                returnTypes = new StringBuilder();

                // Zero parameters yield an empty list, so the callers' templates receive nothing
                // in that slot.
                if (methodTypeCount == 0)
                {
                    return String.Empty;
                }

                for (int i = 0; i < (methodTypeCount); i++)
                {
                    // The separator is left off the last parameter. With a count of 3 the result
                    // is "const DotNetDataType ret_type_1 , const DotNetDataType ret_type_2 ,
                    // const DotNetDataType ret_type_3".
                    if (i == methodTypeCount - 1)
                    {
                        // Parameter names are numbered from 1 to match the 1-based indices
                        // produced by GetDataTypeIndexTuple.
                        returnTypes.AppendFormat(CultureInfo.InvariantCulture, "const DotNetDataType ret_type_{0}", (i + 1));
                    }
                    else
                    {
                        returnTypes.AppendFormat(CultureInfo.InvariantCulture, "const DotNetDataType ret_type_{0} , ", (i + 1));
                    }
                }

                return returnTypes.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, methodTypeCount, returnTypes);
                throw;
            }
        }

        /// <summary>
        /// Counts how often the name of the selected member occurs in the members before it.
        /// </summary>
        /// <param name="classObject">The class containing the selected members.</param>
        /// <param name="selectedIndex">The zero-based index of the selected member.</param>
        /// <returns>The number of earlier members with the same name, or an empty string if there are none.</returns>
        private static string GetDuplicateIndex(DllClass classObject, int selectedIndex)
        {
            var duplicateIndex = 0;
            string duplicateCount = null;
            try
            {
                // Scans only the members before the selected one and compares names regardless of
                // member type, so a constructor or property with the same name also counts.
                for (int i = selectedIndex - 1; i >= 0; i--)
                {
                    if (classObject.SelectedMembers[i].Name == classObject.SelectedMembers[selectedIndex].Name)
                    {
                        duplicateIndex = duplicateIndex + 1;
                    }
                }

                duplicateCount = string.Empty;

                // The first occurrence of a name gets an empty suffix. For selected members named
                // Run, Stop, Run, the second Run gets "1".
                if (duplicateIndex != 0)
                {
                    duplicateCount = duplicateIndex.ToString(CultureInfo.InvariantCulture);
                }
                return duplicateCount;
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, classObject, selectedIndex, duplicateIndex, duplicateCount);
                throw;
            }
        }

        /// <summary>
        /// Generates the function scripts for each selected instance method of the specified class.
        /// </summary>
        /// <remarks>Overloads with the same name are distinguished by their duplicate index.</remarks>
        /// <param name="automationObject">The DLL class object containing the methods.</param>
        /// <param name="dllInstance">The variable name of the DLL automation object.</param>
        /// <returns>A string containing the generated function scripts, or an empty string if no methods are selected.</returns>
        private static string assignFunctionScripts(DllClass automationObject, string dllInstance)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();

                // Iterates over the full selected member list by index, not just the methods,
                // because GetDuplicateIndex needs the position within SelectedMembers.
                for (int i = 0; i < automationObject.SelectedMembers.Count; i++)
                {
                    if (automationObject.SelectedMembers[i].MemberType == MemberType.Method)
                    {

                        // Static methods are skipped here because BuildStaticMethodInvokeScript
                        // emits them.
                        if (((ClassMethod)automationObject.SelectedMembers[i]).IsStatic == false)
                        {
                            var duplicateIndex = GetDuplicateIndex(automationObject, i);

                            if (((ClassMethod)automationObject.SelectedMembers[i]).ParameterTypes.Count == 0)
                            {
                                // The opening brace is written before the template, so the
                                // template text follows directly on the same line.
                                stringBuilder.Append('{');

                                stringBuilder.AppendLineInvariant(PropertyStrings.FunctionScript, automationObject.SelectedMembers[i].Name
                                                                                                , ((ClassMethod)automationObject.SelectedMembers[i]).MethodReturnType.ToString()
                                                                                                , string.Empty
                                                                                                , duplicateIndex
                                                                                                , dllInstance
                                                                                                , "Invoke"
                                                                                                , String.Empty);
                            }
                            else
                            {
                                stringBuilder.Append('{');
                                stringBuilder.AppendLineInvariant(PropertyStrings.FunctionScript, automationObject.SelectedMembers[i].Name
                                                                                                , ((ClassMethod)automationObject.SelectedMembers[i]).MethodReturnType.ToString()
                                                                                                , GetInstanceIndex(((ClassMethod)automationObject.SelectedMembers[i]).ParameterTypes.Count)
                                                                                                , duplicateIndex
                                                                                                , dllInstance
                                                                                                , "InvokeWithParameters"
                                                                                                , GetDataTypeIndexTuple(((ClassMethod)automationObject.SelectedMembers[i]).ParameterTypes, 1));
                            }
                        }
                    }

                }

                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, automationObject, dllInstance, stringBuilder);
                throw;
            }
        }

        /// <summary>
        /// Returns a formatted string listing a tuple for each parameter in the specified collection, holding its
        /// data type and index.
        /// </summary>
        /// <param name="parameterInfoObject">The collection of parameter information objects.</param>
        /// <param name="indent">The number of tabs used to indent each line in the output.</param>
        /// <returns>A string containing a tuple for each parameter. Returns a message if the collection is empty.</returns>
        private static string GetDataTypeIndexTuple(System.Collections.ObjectModel.ObservableCollection<MemberParameterInfo> parameterInfoObject, int indent)
        {
            StringBuilder stringBuilder = null;
            try
            {
                stringBuilder = new StringBuilder();

                // An empty collection yields a plain message instead of a tuple list. All callers
                // shown pass only non-empty collections.
                if (parameterInfoObject.Count == 0)
                {
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "This method has no parameters.That would not be valid script");
                }
                else
                {
                    // The opening parenthesis goes on its own line, and each tuple follows with
                    // the given indent.
                    stringBuilder.AppendLineInvariant("(");

                    for (int i = 0; i < parameterInfoObject.Count; i++)
                    {

                        // The last tuple has no trailing comma and no line break, so the caller's
                        // template can close the list right after it.
                        if (i == parameterInfoObject.Count - 1)
                        {
                            stringBuilder.Append('\t', indent);
                            // Indices are 1-based. Two parameters of types Int32 and String give
                            // "(DotNetDataType.Int32,1)" and "(DotNetDataType.String,2)" inside
                            // their tuple constructors.
                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "new Tuple<DotNetDataType,int,Type>(DotNetDataType.{0},{1})", parameterInfoObject[i].DataType, (i + 1));
                        }
                        else
                        {
                            stringBuilder.Append('\t', indent);
                            stringBuilder.AppendLineInvariant("new Tuple<DotNetDataType,int,Type>(DotNetDataType.{0},{1}),", parameterInfoObject[i].DataType.ToString(), (i + 1));
                        }
                    }
                }

                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                TraceCollector.Trace(ex, parameterInfoObject, indent, stringBuilder);
                throw;
            }
        }

        #endregion Private Methods
    }
}
