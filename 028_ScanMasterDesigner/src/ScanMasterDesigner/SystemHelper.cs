/*
 * Builds an XML diagnostic report for an exception and returns it as text. GetExceptionXmlString
 * creates the document, and AddElement(exception, …) builds an ExceptionInfo root with a comment
 * and a time. Under that root it adds a StackInfo section, an Environment section with OS and
 * machine data, and a MethodArguments section with process, culture, assembly, file and module
 * details. One list of MethodArguments is passed to AddStackInfo first and later to
 * AddArgumentsToXmlDocument, which packs it into a deflate-compressed, Base64-encoded element.
 * Argument values are turned into MethodArgumentInfo entries by CollectMethodArguments,
 * AddMethodArgumentInfo, GetObjectValue and GetValueString.
 */
using System;
using Ixtador.Framework.Native;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.IO.Compression;
using System.Globalization;
using System.Windows.Forms;

namespace ScanMasterDesigner
{
    internal static partial class SystemHelper
    {
        #region Классы и константы

        /// <summary>Версия формата</summary>
        private const Int16 SUPPORTED_STRUCT_VERSION = 1000;

        /// <summary>Текущая версия формата</summary>
        private const Int16 CURRENT_STRUCT_VERSION = 1001;

        /// <summary>Текущая версия формата</summary>
        private static Int16 STRUCT_VERSION
        {
            get
            {
                Int16 result = default(Int16);
                // Derived from the supported version, so 1000 + 1 = 1001, the same value as
                // CURRENT_STRUCT_VERSION; it is the first Int16 written to the compressed argument
                // stream.
                result = (Int16)(SUPPORTED_STRUCT_VERSION + 1);
                return result;
            }
        }

        /// <summary>Записывает аргументы методов в поток</summary>
        private sealed class ArgumentsWriter
        {
            /// <summary>
            /// Must be assigned before WriteArgs runs, because every call writes through this
            /// shared writer.
            /// </summary>
            public BinaryWriter Writer;

            /// <summary>
            /// Adapts the shared Writer to a List.ForEach delegate, so each MethodArguments entry
            /// serializes itself in list order into the same stream.
            /// </summary>
            internal void WriteArgs(MethodArguments args)
            {
                args.Write(Writer);
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// A new XmlDocument is built on every call, so ExceptionInfo is always its only root; the
        /// document is saved into a StringWriter using the invariant culture and returned as a
        /// string.
        /// </summary>
        public static string GetExceptionXmlString(Exception exception, string userComment, DateTime time)
        {
            XmlDocument xmlDocument = default(XmlDocument);
            StringWriter stringWriter = default(StringWriter);
            string result = default(string);

            xmlDocument = new XmlDocument();

            SystemHelper.AddElement(xmlDocument, exception, userComment, time);
            stringWriter = new StringWriter(CultureInfo.InvariantCulture);
            xmlDocument.Save(stringWriter);
            result = stringWriter.ToString();
            return result;
        }

        /// <summary>
        /// Добавляет элемент с информацией об исключении
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="exception"></param>
        /// <param name="userComment">Комментарий пользователя к ошибке</param>
        private static void AddElement(XmlDocument xmlDocument, Exception exception, string userComment, DateTime time)
        {
            List<MethodArguments> list = default(List<MethodArguments>);
            XmlElement newChild = default(XmlElement);
            XmlElement xmlElement = default(XmlElement);
            XmlElement xmlElement2 = default(XmlElement);
            XmlElement xmlElement3 = default(XmlElement);

            // Starts empty and is shared by two steps: AddStackInfo receives it first, and
            // AddApplicationInfo later serializes whatever it holds. The stack must therefore be
            // processed before the arguments are written.
            list = new List<MethodArguments>();
            newChild = xmlDocument.CreateElement("ExceptionInfo");
            SystemHelper.AddAttribute(xmlDocument, newChild, "Comment", userComment);
            // DateTime.ToString() with no format uses the current culture, so the text of the Time
            // attribute depends on the machine's regional settings.
            SystemHelper.AddAttribute(xmlDocument, newChild, "Time", time.ToString());
            xmlElement = xmlDocument.CreateElement("StackInfo");
            SystemHelper.AddStackInfo(xmlDocument, xmlElement, exception, list);
            // An unnamed thread has a null Name, and AddAttribute then skips CurrentThreadName
            // entirely instead of writing an empty attribute.
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "CurrentThreadName", (object)Thread.CurrentThread.Name);
            newChild.AppendChild(xmlElement);
            xmlElement2 = xmlDocument.CreateElement("Environment");
            SystemHelper.AddEnvironmentInfo(xmlDocument, xmlElement2);
            XmlNode refChild = newChild.AppendChild(xmlElement2);
            xmlElement3 = xmlDocument.CreateElement("MethodArguments");
            // The application and process details, as well as the compressed argument data, are
            // all placed under the element named MethodArguments.
            SystemHelper.AddApplicationInfo(xmlDocument, xmlElement3, list);
            XmlNode refChild2 = newChild.AppendChild(xmlElement3);
            // The root is attached only after all its children are built. An XmlDocument accepts
            // one document element, so this must run on a document that has no root yet.
            XmlNode refChild3 = xmlDocument.AppendChild(newChild);
        }

        private static void AddApplicationInfo(XmlDocument xmlDocument, XmlElement xmlElement, List<MethodArguments> methodsArguments)
        {
            // Fallback written as ProductVersion when the entry assembly has no
            // AssemblyFileVersionAttribute.
            string value = "-1.0.0.0";
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            object[] customAttributes = entryAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (customAttributes.Length > 0)
            {
                // Only the first attribute is used; inherit is false, so the attribute must be
                // declared on the entry assembly itself.
                AssemblyFileVersionAttribute assemblyFileVersionAttribute = customAttributes[0] as AssemblyFileVersionAttribute;
                value = assemblyFileVersionAttribute.Version.ToString();
            }
            SystemHelper.AddElement(xmlDocument, xmlElement, "ProductVersion", value);
            SystemHelper.AddElement(xmlDocument, xmlElement, "Bit64", Environment.Is64BitProcess);
            // Produces text such as "English (United States)[en-US]": the English name, then the
            // culture code in brackets.
            SystemHelper.AddElement(xmlDocument, xmlElement, "CurrentCulture", CultureInfo.CurrentCulture.EnglishName + "[" + CultureInfo.CurrentCulture.Name + "]");
            SystemHelper.AddElement(xmlDocument, xmlElement, "CurrentUICulture", CultureInfo.CurrentUICulture.EnglishName + "[" + CultureInfo.CurrentUICulture.Name + "]");
            // Environment.Version is the runtime (CLR) version, not the product version.
            SystemHelper.AddElement(xmlDocument, xmlElement, "Version", Environment.Version);
            // Uses the assembly that contains this code, which can differ from the entry assembly
            // and from Application.StartupPath used by AddApplicationFilesInfo.
            SystemHelper.AddElement(xmlDocument, xmlElement, "WorkingFolder", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            SystemHelper.AddElement(xmlDocument, xmlElement, "HandleCount", Process.GetCurrentProcess().HandleCount);
            // In the Win32 GetGuiResources call, flag 0 counts GDI objects and flag 1 counts USER
            // objects of the process, matching the GDIObjects and USERObjects elements.
            uint guiResources = User32NativeMethods.GetGuiResources(Process.GetCurrentProcess().Handle, 0);
            uint guiResources2 = User32NativeMethods.GetGuiResources(Process.GetCurrentProcess().Handle, 1u);
            SystemHelper.AddElement(xmlDocument, xmlElement, "GDIObjects", guiResources);
            SystemHelper.AddElement(xmlDocument, xmlElement, "USERObjects", guiResources2);
            // Time elapsed since the process started, formatted with "c". For example, 1 h 2 min
            // 3.5 s gives "01:02:03.5000000".
            TimeSpan timeSpan = DateTime.Now - Process.GetCurrentProcess().StartTime;
            SystemHelper.AddElement(xmlDocument, xmlElement, "ResponseTime", string.Format(CultureInfo.InvariantCulture, "{0:c}", timeSpan));
            // The element names are kept as they stand: HardwareInfo holds the loaded assemblies,
            // Windows holds the files in the startup folder, and Processes holds the loaded
            // modules.
            XmlElement newChild = xmlDocument.CreateElement("HardwareInfo");
            SystemHelper.AddLoadedAssemlies(xmlDocument, newChild);
            XmlNode refChild = xmlElement.AppendChild(newChild);
            XmlElement newChild2 = xmlDocument.CreateElement("Windows");
            SystemHelper.AddApplicationFilesInfo(xmlDocument, newChild2);
            xmlElement.AppendChild(newChild2);
            XmlElement newChild3 = xmlDocument.CreateElement("Processes");
            SystemHelper.AddProcessModulesInfo(xmlDocument, newChild3);
            xmlElement.AppendChild(newChild3);
            // Added last, so CompressedBase64 follows all the readable elements of this section.
            SystemHelper.AddArgumentsToXmlDocument(xmlDocument, xmlElement, methodsArguments);
        }

        /// <summary>
        /// Добавляет версии файлов из папки приложения
        /// </summary>
        private static void AddApplicationFilesInfo(XmlDocument xmlDocument, XmlElement element)
        {
            // Only the top level of the startup folder is scanned; subfolders are not searched.
            DirectoryInfo directoryInfo = new DirectoryInfo(Application.StartupPath);
            FileInfo[] libraries = directoryInfo.GetFiles("*.dll");
            FileInfo[] executables = directoryInfo.GetFiles("*.exe");
            List<FileInfo> files = new List<FileInfo>();
            files.AddRange(libraries);
            files.AddRange(executables);
            // DLLs and EXEs are merged and sorted by name with a case-insensitive ordinal
            // comparison, so the two kinds end up interleaved alphabetically.
            files.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
            foreach (FileInfo file in files)
            {
                // Written when the file has no ProductVersion resource or it is empty.
                string version = "Unknown";
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                if (!string.IsNullOrEmpty(versionInfo.ProductVersion))
                {
                    version = versionInfo.ProductVersion;
                }
                XmlElement fileElement = xmlDocument.CreateElement("Module");
                AddAttribute(xmlDocument, fileElement, "FileName", file.Name);
                AddAttribute(xmlDocument, fileElement, "FileVersion", version);
                XmlNode refChild = element.AppendChild(fileElement);
            }
        }

        /// <summary>
        /// Добавляет версии модулей, загруженных в процесс
        /// </summary>
        private static void AddProcessModulesInfo(XmlDocument xmlDocument, XmlElement element)
        {
            List<ProcessModule> modules = new List<ProcessModule>();
            // ProcessModuleCollection can't be sorted in place, so the modules are first copied
            // into a list.
            foreach (ProcessModule processModule in Process.GetCurrentProcess().Modules)
            {
                modules.Add(processModule);
            }
            // Sorted by full path, not file name, so modules are grouped by folder first.
            modules.Sort((x, y) => string.Compare(x.FileName, y.FileName, StringComparison.OrdinalIgnoreCase));
            foreach (ProcessModule module in modules)
            {
                XmlElement moduleElement = xmlDocument.CreateElement("Module");
                string version = "Unknown";
                // Each module carries its own version info, so unlike AddApplicationFilesInfo no
                // file read by path is needed here.
                FileVersionInfo versionInfo = module.FileVersionInfo;
                if (!string.IsNullOrEmpty(versionInfo.ProductVersion))
                {
                    version = versionInfo.ProductVersion;
                }
                AddAttribute(xmlDocument, moduleElement, "FileName", module.FileName);
                AddAttribute(xmlDocument, moduleElement, "FileVersion", version);
                element.AppendChild(moduleElement);
            }
        }

        private static void AddLoadedAssemlies(XmlDocument xmlDocument, XmlElement parentXmlElement)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            Assembly[] array = assemblies;
            foreach (Assembly assembly in array)
            {
                // Location throws NotSupportedException for dynamic assemblies, so a placeholder
                // is used. An assembly loaded from bytes gives an empty Location and therefore
                // "FileName: ".
                string value = (!assembly.IsDynamic) ? assembly.Location : "<Dynamic>";
                string value2 = string.Format(CultureInfo.InvariantCulture, "Name: {0}, FileName: {1}", assembly.FullName, value);
                SystemHelper.AddElement(xmlDocument, parentXmlElement, "Assembly", value2);
            }
        }

        private static void AddEnvironmentInfo(XmlDocument xmlDocument, XmlElement element)
        {
            AddOperatingSystemInfo(xmlDocument, element);
            AddComputerInfo(xmlDocument, element);
        }

        private static void AddComputerInfo(XmlDocument xmlDocument, XmlElement element)
        {
            long num;
            AddElement(xmlDocument, element, "Is64BitOperatingSystem", Environment.Is64BitOperatingSystem);
            AddElement(xmlDocument, element, "ProcessorCount", Environment.ProcessorCount);
            // Integer division by 1048576 (1 MiB) truncates: 157286400 bytes gives 150, and
            // anything under 1 MiB gives 0.
            num = Environment.WorkingSet / 1048576;
            AddElement(xmlDocument, element, "WorkingSet", num.ToString() + "Мб");
            // false means no collection is forced, so the figure may include garbage that has not
            // yet been collected.
            long totalMemory = GC.GetTotalMemory(false);
            num = totalMemory / 1048576;
            AddElement(xmlDocument, element, "GCTotalMemory", num.ToString() + "Мб");
            // Reports only the primary screen, as width x height, e.g. "1920x1080".
            SystemHelper.AddElement(xmlDocument, element, "ScreenBounds", Screen.PrimaryScreen.Bounds.Width.ToString() + "x" + Screen.PrimaryScreen.Bounds.Height.ToString());
        }

        /// <summary>
        /// Returns the given property of the first object the WMI query yields, or an empty string
        /// when there are no objects or any step throws.
        /// </summary>
        private static string GetSingleManagementQueryResult(string inputQuery, string propertyName)
        {
            string result = default(string);

            result = string.Empty;

            try
            {
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(inputQuery);
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = managementObjectSearcher.Get().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject managementObject = (ManagementObject)enumerator.Current;
                        string text = result;
                        // A null property value makes ToString throw; that lands in the catch
                        // while result is still empty.
                        result = text + managementObject[propertyName].ToString();
                        // Only the first object matters, so the loop stops after one iteration.
                        break;
                    }
                }
                finally
                {
                    // The enumerator is disposed even when reading the property throws, before the
                    // outer catch runs.
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
            }
            catch
            {
                // Every exception is swallowed; result keeps its value, which is empty unless the
                // failure came after the property was read.
                result += string.Empty;
            }
            return result;
        }

        private static void AddOperatingSystemInfo(XmlDocument xmlDocument, XmlElement element)
        {
            bool isEmpty;
            // The WMI Caption is used first; when the query fails or returns nothing, the report
            // falls back to Environment.OSVersion.VersionString.
            string text = GetSingleManagementQueryResult("SELECT Caption FROM Win32_OperatingSystem", "Caption");
            isEmpty = string.IsNullOrEmpty(text);
            if (isEmpty)
            {
                text = Environment.OSVersion.VersionString;
            }
            AddElement(xmlDocument, element, "OSVersionString", text);
            // ServicePack may be an empty string, and AddElement then writes an empty element
            // instead of omitting it.
            AddElement(xmlDocument, element, "ServicePack", Environment.OSVersion.ServicePack);
            AddElement(xmlDocument, element, "OSVersion", Environment.OSVersion.Version);
            AddElement(xmlDocument, element, "BootMode", SystemInformation.BootMode);
            AddElement(xmlDocument, element, "TerminalServerSession", SystemInformation.TerminalServerSession);
        }

        /// <summary>
        /// Stream layout before compression: an Int16 format version, an Int16 entry count, then
        /// each entry as written by its own Write. BinaryWriter stores these in little-endian
        /// order.
        /// </summary>
        private static void AddArgumentsToXmlDocument(XmlDocument xmlDocument, XmlElement element, List<MethodArguments> methodsArguments)
        {
            MemoryStream memoryStream = default(MemoryStream);
            DeflateStream deflateStream = default(DeflateStream);
            ArgumentsWriter argumentsWriter = default(ArgumentsWriter);
            byte[] inArray = default(byte[]);
            string value = default(string);

            memoryStream = new MemoryStream();

            try
            {
                deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress);

                try
                {
                    argumentsWriter = new ArgumentsWriter();
                    argumentsWriter.Writer = new BinaryWriter(deflateStream);
                    argumentsWriter.Writer.Write(STRUCT_VERSION);
                    // The count is cast to Int16 in an unchecked context, so only counts up to
                    // 32767 are stored as they are.
                    argumentsWriter.Writer.Write((Int16)methodsArguments.Count);
                    methodsArguments.ForEach(new Action<MethodArguments>(argumentsWriter.WriteArgs));
                    // The writer is flushed into the deflate stream first, and the deflate stream
                    // is closed next, which writes its final block. Only after both steps does
                    // memoryStream hold the complete compressed data.
                    argumentsWriter.Writer.Flush();
                    deflateStream.Close();
                    // MemoryStream.ToArray still works after the stream has been closed by the
                    // deflate stream.
                    inArray = memoryStream.ToArray();
                    value = Convert.ToBase64String(inArray);
                    AddElement(xmlDocument, element, "CompressedBase64", value);
                    // Closing the writer again closes the deflate stream, which was already
                    // closed, and the finally blocks dispose both streams again; repeated Dispose
                    // calls do nothing further.
                    argumentsWriter.Writer.Close();
                }
                finally
                {
                    if (deflateStream != null) {

                    ((IDisposable)deflateStream).Dispose();
                    }
                }
            }
            finally
            {
                if (memoryStream != null) {

                ((IDisposable)memoryStream).Dispose();
                }
            }
        }

        /// <summary>
        /// Adds exactly one MethodArgumentValue per call, even when args is null, so the entries
        /// stay in step with the frames that produced them.
        /// </summary>
        private static void CollectMethodArguments(StackFrame stackFrame, object[] args, MethodArguments methodArguments)
        {
            MethodArgumentValue methodArgumentValue = default(MethodArgumentValue);
            bool flag = false;
            MethodBase method = default(MethodBase);
            int num = 0;
            ParameterInfo[] parameters = default(ParameterInfo[]);
            bool flag2 = false;
            object obj = default(object);
            int num2 = 0;
            object obj2 = default(object);
            ParameterInfo parameterInfo = default(ParameterInfo);

            methodArgumentValue = new MethodArgumentValue();
            flag = (args != null);

            if (flag)
            {

                method = stackFrame.GetMethod();
                num = 0;
                // For instance methods args[0] is the receiver, and the declared parameters follow
                // it. For example, for an instance Foo(int a, string b) with args {obj, 5, "x"}:
                // obj becomes "thisType", a is read from args[1] and b from args[2].
                flag2 = (method.IsStatic == false);

                if (flag2)
                {
                    obj = args[0];
                    // The receiver is described by its runtime type, because no declared type is
                    // available for it.
                    AddMethodArgumentInfo(obj, "thisType", obj.GetType().FullName, obj.GetType().Assembly.GetName().Name, methodArgumentValue);
                    num = 1;
                }
                parameters = stackFrame.GetMethod().GetParameters();
                for (num2 = 0; num2 < parameters.Length; num2++)
                {
                    // num is the index into args, shifted by one for instance methods; num2 is the
                    // index into the declared parameters.
                    obj2 = args[num];
                    parameterInfo = parameters[num2];
                    AddMethodArgumentInfo(obj2, parameterInfo.Name, parameterInfo.ParameterType.FullName, parameterInfo.ParameterType.Assembly.GetName().Name, methodArgumentValue);
                    num++;
                }
            }
            methodArguments.MethodArguments.Add(methodArgumentValue);
        }

        /// <summary>
        /// Возвращает имя метода, включая полный путь
        /// </summary>
        private static string GetFullMethodName(MethodBase method)
        {
            string result = default(string);
            // The name format comes entirely from DumpMethodInfo.GetFullMethodName.
            result = DumpMethodInfo.GetFullMethodName(method);
            return result;
        }

        /// <summary>
        /// Добавляет информацию о методе
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="element"></param>
        /// <param name="stackFrame"></param>
        private static void AddMethodInfo(XmlDocument xmlDocument, XmlElement element, StackFrame stackFrame)
        {
            XmlElement xmlElement = default(XmlElement);
            int num = 0;
            xmlElement = xmlDocument.CreateElement("MethodInfo");
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "FullName", SystemHelper.GetFullMethodName(stackFrame.GetMethod()));
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "Assembly", stackFrame.GetMethod().DeclaringType.Assembly.GetName().Name);
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "FullType", stackFrame.GetMethod().DeclaringType.FullName);
            // GetFileName returns null when no symbol information is available, and AddAttribute
            // then omits FileName.
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "FileName", stackFrame.GetFileName());
            num = stackFrame.GetFileLineNumber();
            // The line number is written even when it is 0, because "0" is not an empty string;
            // the same applies to the column number.
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "FileLineNumber", num.ToString(CultureInfo.InvariantCulture));
            num = stackFrame.GetFileColumnNumber();
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "FileColumnNumber", num.ToString(CultureInfo.InvariantCulture));
            SystemHelper.AddAttribute(xmlDocument, xmlElement, "ILOffset", stackFrame.GetILOffset());
            // ILOffset and MetadataToken let a frame be located in the IL even when file and line
            // information is missing.
            AddAttribute(xmlDocument, xmlElement, "MetadataToken", stackFrame.GetMethod().MetadataToken);
            XmlNode refChild = element.AppendChild(xmlElement);
        }

        /// <summary>
        /// Null values and values whose ToString is empty produce no attribute at all, so readers
        /// must treat a missing attribute as empty.
        /// </summary>
        private static void AddAttribute(XmlDocument xmlDocument, XmlElement element, string attributeName, object value)
        {
            string value2 = (value != null) ? value.ToString() : string.Empty;
            bool flag = string.IsNullOrEmpty(value2) == false;
            XmlAttribute xmlAttribute;
            if (flag)
            {

                xmlAttribute = xmlDocument.CreateAttribute(attributeName);
                xmlAttribute.Value = value.ToString();
                XmlAttribute newChild = element.Attributes.Append(xmlAttribute);
            }
        }

        private static void AddElement(XmlDocument xmlDocument, XmlElement element, string elementName, object value)
        {
            XmlElement xmlElement = default(XmlElement);

            xmlElement = xmlDocument.CreateElement(elementName);
            // Unlike AddAttribute, there is no null check here; a null value makes ToString throw,
            // while an empty string gives an empty element.
            xmlElement.InnerText = value.ToString();
            XmlNode newChild = element.AppendChild(xmlElement);
        }

        private static void AddMethodArgumentInfo(object value, string name, string baseTypeName, string assemblyName, MethodArgumentValue info)
        {
            string valueTypeName = string.Empty;
            string assemblyName2 = string.Empty;
            MethodArgumentInfo methodArgumentInfo = default(MethodArgumentInfo);

            // The runtime type is preferred, so an object parameter holding an int is recorded as
            // System.Int32. The declared type is used only for null values.
            valueTypeName = ((value == null) ? baseTypeName : value.GetType().FullName);
            assemblyName2 = (value == null) ? assemblyName : value.GetType().Assembly.GetName().Name;
            methodArgumentInfo = GetObjectValue(value, name, valueTypeName, assemblyName2);
            info.Arguments.Add(methodArgumentInfo);
        }

        private static MethodArgumentInfo GetObjectValue(object value, string name, string baseTypeName, string assemblyName)
        {
            MethodArgumentInfo methodArgumentInfo = default(MethodArgumentInfo);
            MethodArgumentInfo result = default(MethodArgumentInfo);
            bool isSimpleValue = false;
            bool flag = default(bool);

            // Arguments are given token 0, whereas field entries built in
            // AddMethodArgumentInfoRecursive carry the field's MetadataToken.
            methodArgumentInfo = new MethodArgumentInfo(name, 0, baseTypeName, assemblyName);
            methodArgumentInfo.Value = GetValueString(value, out isSimpleValue);
            flag = (isSimpleValue == false);
            if (flag)
            {
                // Fields are expanded only for values that GetValueString did not report as
                // simple.
                AddMethodArgumentInfoRecursive(value, methodArgumentInfo);
            }
            result = methodArgumentInfo;
            return result;
        }

        /// <summary>
        /// Goes one level deep only: each field value is formatted with GetValueString, its simple
        /// flag is ignored, and the field itself is not expanded further.
        /// </summary>
        private static void AddMethodArgumentInfoRecursive(object value, MethodArgumentInfo info)
        {
            FieldInfo[] fields = default(FieldInfo[]);
            FieldInfo[] array = default(FieldInfo[]);
            int num = 0;
            FieldInfo fieldInfo = default(FieldInfo);
            object value2 = null;
            string text = default(string);
            string text2 = default(string);
            MethodArgumentInfo methodArgumentInfo = default(MethodArgumentInfo);
            bool flag = false;

            // These flags return the type's instance fields, but private fields declared in base
            // classes are not included.
            fields = value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            array = fields;
            for (num = 0; num < array.Length; num++)
            {
                fieldInfo = array[num];
                value2 = fieldInfo.GetValue(value);
                text = fieldInfo.FieldType.FullName;
                text2 = fieldInfo.FieldType.Assembly.GetName().Name;
                methodArgumentInfo = new MethodArgumentInfo(fieldInfo.Name, fieldInfo.MetadataToken, text, text2);
                methodArgumentInfo.Value = GetValueString(value2, out flag);
                // Field entries are kept in InstanceProperties of the parent argument, not in its
                // argument list.
                info.InstanceProperties.Add(methodArgumentInfo);
            }
        }

        private static string FormatUlong(ulong value)
        {
            string result = default(string);

            // Gives decimal and hex forms, e.g. 255 becomes "255 [0xff]".
            result = string.Format(CultureInfo.InvariantCulture, "{0} [0x{1}]", value, value.ToString("x", CultureInfo.InvariantCulture));
            return result;
        }

        private static string FormatLong(long value)
        {
            string result = default(string);

            // Negative values are shown in hex as 64-bit two's complement: an int -1 is widened to
            // long and gives "-1 [0xffffffffffffffff]".
            result = string.Format(CultureInfo.InvariantCulture, "{0} [0x{1}]", value, value.ToString("x", CultureInfo.InvariantCulture));
            return result;
        }

        private static string GetValueString(object value)
        {
            Type type = default(Type);
            bool flag = false;
            string result = default(string);
            bool flag2 = default(bool);
            bool flag3 = default(bool);
            bool flag4 = default(bool);
            bool flag5 = default(bool);
            bool flag6 = default(bool);
            bool flag7 = default(bool);
            bool flag8 = default(bool);
            bool flag9 = default(bool);
            bool flag11 = default(bool);
            bool flag12 = default(bool);
            bool flag13 = default(bool);
            float value5 = default(float);
            bool flag14 = default(bool);
            bool flag15 = default(bool);
            bool flag16 = default(bool);
            bool value6 = default(bool);
            int value7 = default(int);

            // A null value returns the literal text "null", not an empty string.
            flag = (value == null);

            if (flag)
            {
                result = "null";
            }
            else
            {
                type = value.GetType();
                // Types are matched exactly; a derived type or a boxed nullable falls through to
                // the later checks.
                flag2 = (type == typeof(string) == true);

                if (flag2)
                {
                    // A string is returned as it is, so an empty string gives an empty result.
                    result = (string)value;
                }
                else
                {
                    flag3 = (type == typeof(long));

                    if (flag3)
                    {
                        result = FormatLong((long)value);
                    }
                    else
                    {
                        flag4 = (type == typeof(ulong));

                        if (flag4)
                        {
                            result = FormatUlong((ulong)value);
                        }
                        else
                        {
                            flag5 = (type == typeof(int));

                            if (flag5)
                            {
                                result = FormatLong((long)(int)value);
                            }
                            else
                            {
                                flag6 = (type == typeof(uint));

                                if (flag6)
                                {
                                    result = FormatUlong((ulong)(uint)value);
                                }
                                else
                                {
                                    flag7 = (type == typeof(short));

                                    if (flag7)
                                    {
                                        result = FormatLong((long)(short)value);
                                    }
                                    else
                                    {
                                        flag8 = (type == typeof(ushort));

                                        if (flag8)
                                        {
                                            result = FormatUlong((ulong)(ushort)value);
                                        }
                                        else
                                        {
                                            flag9 = (type == typeof(char));

                                            if (flag9)
                                            {
                                                // A char is shown as itself with its code in hex,
                                                // e.g. 'A' gives "A [0x41]".
                                                result = string.Format(CultureInfo.InvariantCulture, "{0} [0x{1}]", (char)value, ((int)(char)value).ToString("x", CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                flag11 = (type == typeof(sbyte));

                                                if (flag11)
                                                {
                                                    result = FormatLong((long)(sbyte)value);
                                                }
                                                else
                                                {
                                                    flag12 = (type == typeof(byte));

                                                    if (flag12)
                                                    {
                                                        result = FormatUlong((ulong)(byte)value);
                                                    }
                                                    else
                                                    {
                                                        flag13 = (type == typeof(float));

                                                        if (flag13)
                                                        {
                                                            value5 = (float)value;
                                                            // float, double and bool use the invariant culture,
                                                            // so 1.5 is written as "1.5" on every machine.
                                                            result = value5.ToString(CultureInfo.InvariantCulture);
                                                        }
                                                        else
                                                        {
                                                            flag14 = (type == typeof(double));

                                                            if (flag14)
                                                            {
                                                                result = ((double)value).ToString(CultureInfo.InvariantCulture);
                                                            }
                                                            else
                                                            {
                                                                flag15 = (type == typeof(bool));

                                                                if (flag15)
                                                                {
                                                                    value6 = (bool)value;
                                                                    result = value6.ToString(CultureInfo.InvariantCulture);
                                                                }
                                                                else
                                                                {
                                                                    flag16 = type.IsEnum;

                                                                    if (flag16)
                                                                    {
                                                                        // Convert.ToInt32 throws OverflowException for an
                                                                        // enum whose value does not fit in Int32.
                                                                        value7 = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                                                                        // For example, DayOfWeek.Monday gives "Monday.1
                                                                        // [0x1]"; a flags combination shows its
                                                                        // comma-separated names before the number.
                                                                        result = string.Format(CultureInfo.InvariantCulture, "{0}.{1} [0x{2}]", value.ToString(), value7, value7.ToString("x", CultureInfo.InvariantCulture));
                                                                    }
                                                                    else
                                                                    {
                                                                        // Every other type, such as decimal, DateTime or any
                                                                        // class, gives an empty string.
                                                                        result = string.Empty;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
