/*
 * Builds an XML crash report for an exception and returns it as a string. The root ExceptionLog
 * holds three parts: an Exception element tree with the exception's extra properties, its stack
 * frames and nested inner exceptions; EnvironmentInformation with OS, memory and display details;
 * and ExceptionObject with process, runtime and binary-version lists plus a base64
 * deflate-compressed blob of captured method arguments. The recursive walk over the exception
 * chain fills a shared List<ExceptionData>, one entry per exception, and that list is serialized
 * into the blob only afterwards, so the walk must run first. Every value is turned into text
 * through SerializeObjectToXml and PrimitiveTypeToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Ixtador.Framework.Native;

namespace ScanMasterDesigner
{
    /// <summary>
    /// Stateless helper: every call builds its output from the arguments and the current process,
    /// and most methods catch, then rethrow with a bare throw so callers see the original exception
    /// and stack trace.
    /// </summary>
    internal static class ExceptionLoggerHelpers
    {
        const short CurrentExceptionLoggingFormatRevision = 1000;
        const short LastExceptionLoggingFormatRevisionWithExceptionData = 1001;

        /// <summary>
        /// Key under which exception.Data may hold an enumerable of capture objects, each wrapping
        /// a StackFrame in a non-public field; when the key is present, those frames replace the
        /// exception's own stack trace in the report.
        /// </summary>
        const string CrashCausingDataKey = "CrashCausingData";
        /// <summary>
        /// Key under which exception.Data may hold a Dictionary&lt;StackFrame, object[]&gt; of
        /// argument values per frame; it is only consulted when the CrashCausingData entry exists.
        /// </summary>
        const string DiagnosticsArgumentsDataKey = "DiagnosticsArguments";

        /// <summary>
        /// Written as the first Int16 of the compressed blob, ahead of the entry count, so a reader
        /// can tell which layout follows.
        /// </summary>
        static short LogOverallFormatVersion
        {
            get
            {
                return 1001;
            }
        }

        /// <summary>
        /// Builds the whole document in memory first and serializes it only once it is complete,
        /// through a StringWriter using the invariant culture. A failure in either step reaches the
        /// caller unchanged.
        /// </summary>
        public static string CreateXmlException(Exception exception, string activityDescription, DateTime creationTime)
        {
            StringWriter output = null;

            try
            {
                //
                // Create the XML representation of the exception.
                //
                XmlDocument outputDocument = new XmlDocument();
                CreateXmlException(outputDocument, exception, activityDescription, creationTime);

                //
                // Convert the XML document to string.
                //
                output = new StringWriter(CultureInfo.InvariantCulture);
                outputDocument.Save(output);

                //
                // Return the string back to the caller.
                //
                return output.ToString();
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Fills the empty document in a fixed order: Exception, then EnvironmentInformation, then
        /// ExceptionObject. allExceptions starts empty, is filled during the Exception step and is
        /// read during the ExceptionObject step, so these steps cannot be swapped.
        /// </summary>
        static void CreateXmlException(XmlDocument document, Exception exception, string activityDescription, DateTime creationTime)
        {
            //
            // A place holder for all exceptions.
            //
            List<ExceptionData> allExceptions = null;

            XmlElement exceptionLog = null;
            XmlElement exceptionElement = null;
            XmlElement environmentInformationElement = null;
            XmlNode environmentInformationNode = null;
            XmlElement exceptionDataElement = null;
            XmlNode exceptionDataNode = null;

            try
            {
                //
                // Create a place holder for all exceptions.
                //
                allExceptions = new List<ExceptionData>();

                //
                // Create a root, <ExceptionLog> element.
                //
                exceptionLog = document.CreateElement("ExceptionLog");
                AddXmlAttribute(document, exceptionLog, "ActivityDescription", activityDescription);
                // DateTime.ToString() without a format uses the current culture, so the text of
                // CreationTime depends on the machine's regional settings.
                AddXmlAttribute(document, exceptionLog, "CreationTime", creationTime.ToString());

                //
                // Process the exceptions.
                //
                exceptionElement = document.CreateElement("Exception");
                // Recursive walk: adds one ExceptionData for this exception and one more for each
                // inner exception, outer first, so A wrapping B gives [A, B].
                CreateXmlException(document, exception, exceptionElement, allExceptions);
                // Added after the recursion and only to the outermost Exception element;
                // AddXmlAttribute leaves the attribute out when the current thread has no name.
                AddXmlAttribute(document, exceptionElement, "ThreadName", Thread.CurrentThread.Name);
                exceptionLog.AppendChild(exceptionElement);

                //
                // Process the environment information.
                //
                environmentInformationElement = document.CreateElement("EnvironmentInformation");
                SysInfoXml(document, environmentInformationElement);
                // Appended before ExceptionObject, so the OS details come first in the saved XML.
                environmentInformationNode = exceptionLog.AppendChild(environmentInformationElement);

                //
                // Append the runtime information and all exceptions - embedded inside a binary object.
                //
                exceptionDataElement = document.CreateElement("ExceptionObject");
                // Process and runtime details go first and the argument blob built from
                // allExceptions goes last; allExceptions is complete at this point.
                CreateXmlEnvironmentInformation(document, exceptionDataElement, allExceptions);
                exceptionDataNode = exceptionLog.AppendChild(exceptionDataElement);

                //
                // Done with the construction of the XML document.
                //
                document.AppendChild(exceptionLog);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Writes process-level details into root in a fixed order: entry-assembly file version,
        /// bitness, cultures, CLR version, directory of the executing assembly, handle and GUI
        /// object counts, uptime, three lists of binaries, and finally the Content blob. Unlike
        /// most methods here it has no catch of its own; failures go straight to the caller.
        /// </summary>
        private static void CreateXmlEnvironmentInformation(XmlDocument document, XmlElement root, List<ExceptionData> parameters)
        {
            // Stays "Unknown" when the entry assembly carries no AssemblyFileVersionAttribute.
            string programVersion = "Unknown";

            //
            // Write the program version string into the exception log.
            //
            object[] attribs = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (attribs.Length > 0)
            {
                programVersion = ((AssemblyFileVersionAttribute)attribs[0]).Version.ToString();
            }

            AddXmlElement(document, root, "ProcessorArchitecture", programVersion);
            AddXmlElement(document, root, "Is64BitProcess", Environment.Is64BitProcess);
            // Written as English name plus culture name in brackets, e.g. "English (United States)
            // [en-US]".
            AddXmlElement(document, root, "CurrentCulture", CultureInfo.CurrentCulture.EnglishName + " [" + CultureInfo.CurrentCulture.Name + "]");
            AddXmlElement(document, root, "CurrentUICulture", CultureInfo.CurrentUICulture.EnglishName + " [" + CultureInfo.CurrentUICulture.Name + "]");
            AddXmlElement(document, root, "CLRRuntimeVersion", Environment.Version);
            AddXmlElement(document, root, "ApplicationPath", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            AddXmlElement(document, root, "HandleCount", Process.GetCurrentProcess().HandleCount);
            // GetGuiResources is asked about the current process handle twice, once for GDI
            // objects and once for USER objects; both counts are written as unsigned numbers.
            uint gdiObjectCount = User32NativeMethods.GetGuiResources(Process.GetCurrentProcess().Handle, User32NativeMethods.GDI_OBJECTS);
            uint userObjectCount = User32NativeMethods.GetGuiResources(Process.GetCurrentProcess().Handle, User32NativeMethods.USER_OBJECTS);
            AddXmlElement(document, root, "GDIObjectCount", gdiObjectCount);
            AddXmlElement(document, root, "UserObjectCount", userObjectCount);

            // Uptime is local now minus the process's local start time. Example: 1 day, 2 h, 3 min
            // and 4.005 s give "Days: 1, Hours: 2, Minutes: 3, Seconds: 4, Milliseconds: 005"; the
            // % prefix lets a single custom specifier like d stand alone in the format.
            TimeSpan ts = DateTime.Now - Process.GetCurrentProcess().StartTime;
            AddXmlElement(document, root, "ExecutionDurationTime", string.Format(CultureInfo.InvariantCulture, "Days: {0:%d}, Hours: {0:%h}, Minutes: {0:%m}, Seconds: {0:%s}, Milliseconds: {0:fff}", ts));
            // Receives one Assembly element per assembly loaded in the AppDomain.
            XmlElement fileVersions = document.CreateElement("BinaryFileVersions");
            XmlIndependentAssemblyVersions(document, fileVersions);
            root.AppendChild(fileVersions);

            // Receives one BinaryFile element per .dll and .exe file found in the startup
            // directory.
            XmlElement sysInfo = document.CreateElement("SystemInformation");
            CreateXmlFileTimestamps(document, sysInfo);
            XmlNode si = root.AppendChild(sysInfo);

            // Receives one BinaryFile element per module loaded in the process, native or managed,
            // named by its full path.
            XmlElement independentAssemblyVersions = document.CreateElement("IndependentAssemblyVersions");
            CreateXmlFileVersions(document, independentAssemblyVersions);
            root.AppendChild(independentAssemblyVersions);

            //
            // Append all exceptions - embedded inside a binary object.
            //
            CreateXmlExceptionData(document, root, parameters);
        }

        /// <summary>
        /// Looks only at the top level of Application.StartupPath for *.dll and *.exe files, merges
        /// both lists and writes one BinaryFile element per file with its ProductVersion or
        /// "0.0.0".
        /// </summary>
        static void CreateXmlFileTimestamps(XmlDocument document, XmlElement root)
        {
            string programVersion = "0.0.0";
            try
            {
                DirectoryInfo resourcesDirectoryInfo = new DirectoryInfo(Application.StartupPath);
                FileInfo[] dllFiles = resourcesDirectoryInfo.GetFiles("*.dll");
                FileInfo[] execFiles = resourcesDirectoryInfo.GetFiles("*.exe");

                List<FileInfo> allFiles = new List<FileInfo>();
                allFiles.AddRange(dllFiles);
                allFiles.AddRange(execFiles);
                // Ordinal comparison sorts by character code, so uppercase names come before
                // lowercase ones: "Zeta.dll" sorts ahead of "alpha.dll", and the order does not
                // depend on the current culture.
                allFiles.Sort(delegate (FileInfo leftObject, FileInfo rightObject)
                {
                    return string.Compare(leftObject.Name, rightObject.Name, StringComparison.Ordinal);
                });

                foreach (FileInfo fileInfo in allFiles)
                {
                    // Reset for every file, so a file without a ProductVersion reports "0.0.0"
                    // instead of the version of the file before it.
                    programVersion = "0.0.0";
                    FileVersionInfo vInfo = FileVersionInfo.GetVersionInfo(fileInfo.FullName);

                    if (!string.IsNullOrEmpty(vInfo.ProductVersion))
                    {
                        programVersion = vInfo.ProductVersion;
                    }

                    XmlElement versionInfo = document.CreateElement("BinaryFile");
                    AddXmlAttribute(document, versionInfo, "Name", fileInfo.Name);
                    AddXmlAttribute(document, versionInfo, "Version", programVersion);

                    XmlNode child = root.AppendChild(versionInfo);
                }

            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Lists the current process's loaded modules rather than files on disk, so it also covers
        /// binaries loaded from other directories. The modules are copied into a List so they can
        /// be sorted.
        /// </summary>
        static void CreateXmlFileVersions(XmlDocument document, XmlElement root)
        {
            string programVersion = "0.0.0";

            //
            // Retrieve the collection of all DLLs stored in the application binary.
            //
            List<ProcessModule> pmodules = new List<ProcessModule>();
            foreach (ProcessModule fileInfo in Process.GetCurrentProcess().Modules)
            {
                pmodules.Add(fileInfo);
            }

            //
            // Sort the collection by a module's file name.
            //
            pmodules.Sort(delegate (ProcessModule leftObject, ProcessModule rightObject)
            {
                // Sorting is by full path, ordinally, so modules group by directory before file
                // name.
                return string.Compare(leftObject.FileName, rightObject.FileName, StringComparison.Ordinal);
            });

            foreach (ProcessModule fileInfo in pmodules)
            {
                // Reset for each module, for the same reason as in the file listing above.
                programVersion = "0.0.0";
                FileVersionInfo vInfo = fileInfo.FileVersionInfo;
                if (!string.IsNullOrEmpty(vInfo.ProductVersion))
                {
                    programVersion = vInfo.ProductVersion;
                }

                XmlElement versionInfo = document.CreateElement("BinaryFile");
                AddXmlAttribute(document, versionInfo, "Name", fileInfo.FileName);
                AddXmlAttribute(document, versionInfo, "Version", programVersion);

                XmlNode child = root.AppendChild(versionInfo);
            }
        }

        /// <summary>
        /// Lists the assemblies in the order the AppDomain returns them, without sorting. Each
        /// becomes an Assembly element with text "Assembly Name: &lt;full name&gt;, Full Path:
        /// &lt;location&gt;".
        /// </summary>
        static void XmlIndependentAssemblyVersions(XmlDocument document, XmlElement root)
        {
            try
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                for (int i = 0; i < assemblies.Length; i++)
                {
                    Assembly assembly = assemblies[i];

                    // Dynamic assemblies have no file on disk and Location throws
                    // NotSupportedException for them, so "N/A" is written instead.
                    string location = assembly.IsDynamic ? "N/A" : assembly.Location;

                    string content = string.Format(CultureInfo.InvariantCulture, "Assembly Name: {0}, Full Path: {1}", assembly.FullName, location);
                    AddXmlElement(document, root, "Assembly", content);
                }
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// OS details first, then hardware, memory and display; both write straight into the
        /// EnvironmentInformation element.
        /// </summary>
        static void SysInfoXml(XmlDocument document, XmlElement root)
        {
            try
            {
                SysInfoOsXml(document, root);
                SysInfoOtherXml(document, root);
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        static void SysInfoOtherXml(XmlDocument document, XmlElement root)
        {
            try
            {
                AddXmlElement(document, root, "Is64BitOperatingSystem", Environment.Is64BitOperatingSystem);
                AddXmlElement(document, root, "MachineLogical_Processors", Environment.ProcessorCount);

                // Integer division drops the remainder: a working set of 5,000,000 bytes is
                // written as "4882 KiB".
                long ki = Environment.WorkingSet / 1024;
                AddXmlElement(document, root, "Memory_WorkingSet", ki.ToString() + " KiB");

                // false means no collection is forced first, so the figure is the managed heap as
                // it stands at the crash.
                ki = GC.GetTotalMemory(false) / 1024;
                AddXmlElement(document, root, "Memory_TotalGCMemory", ki.ToString() + " KiB");

                int width = Screen.PrimaryScreen.Bounds.Width;
                int height = Screen.PrimaryScreen.Bounds.Height;

                // Only the primary screen is reported, as width X height, e.g. "1920X1080".
                AddXmlElement(document, root, "Display_Resolution", width.ToString() + "X" + height.ToString());
            }
            catch (Exception e)
            {
                String str1 = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Runs a WMI query and returns the named property from the first result only. It returns
        /// "" when the query yields no rows, and "Unknown" when the query, the property lookup or
        /// its ToString throws, because the inner catch swallows every error. The outer catch
        /// therefore never sees WMI failures.
        /// </summary>
        static string GetWMIProperty(string query, string propertyName)
        {
            string MId = string.Empty;

            try
            {
                MId = string.Empty;

                try
                {
                    ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                    foreach (ManagementObject share in searcher.Get())
                    {
                        MId += share[propertyName].ToString();
                        // Only the first matching object is read; any further rows are ignored.
                        break;
                    }
                }
                catch
                {
                    MId += "Unknown";
                }

                return MId;
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        static void SysInfoOsXml(XmlDocument document, XmlElement root)
        {
            string location = null;

            try
            {
                // WMI's Win32_OperatingSystem Caption gives the product name of the OS.
                location = GetWMIProperty("SELECT * FROM Win32_OperatingSystem", "Caption");

                // Falls back only on an empty result; a failed WMI call yields "Unknown", which is
                // not empty, and is written as is.
                if (string.IsNullOrEmpty(location))
                {
                    location = Environment.OSVersion.VersionString;
                }

                AddXmlElement(document, root, "OperatingSystem", location);
                AddXmlElement(document, root, "ServicePack", Environment.OSVersion.ServicePack);
                AddXmlElement(document, root, "OperatingSystemVersion", Environment.OSVersion.Version);
                // Enum values such as BootMode are written as their member names through ToString.
                AddXmlElement(document, root, "SystemBootMode", SystemInformation.BootMode);
                AddXmlElement(document, root, "TerminalServerSession", SystemInformation.TerminalServerSession);
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Describes one exception in root and recurses into its inner exception, adding a new
        /// ExceptionData for every level. The ExceptionData is added to parameters before this
        /// level's frames are read, and receives one MethodArgumentData per captured frame. Frames
        /// from the plain stack trace add nothing to it.
        /// </summary>
        static void CreateXmlException(XmlDocument document, Exception exception, XmlElement root, List<ExceptionData> parameters)
        {
            IEnumerable objectValues = null;
            Dictionary<StackFrame, Object[]> capturedArguments = null;
            ExceptionData exceptionData = null;
            PropertyInfo[] properties = null;
            PropertyInfo property = null;

            string str = null;
            XmlElement propertyExceptionElement = null;

            StackFrame[] frames = null;

            StackFrame frame = null;

            IEnumerator enumerator = null;

            object diagnosticsCapture = null;


            StackFrame stackFrame = null;

            Object[] capturedDatum = null;

            XmlElement exceptionElement = null;

            try
            {
                //
                // Retrieve the captured data objects.
                //
                objectValues = exception.Data[CrashCausingDataKey] as IEnumerable;
                capturedArguments = exception.Data[DiagnosticsArgumentsDataKey] as Dictionary<StackFrame, Object[]>;
                exceptionData = new ExceptionData();
                parameters.Add(exceptionData);

                //
                // Write the root of any exception.
                //
                AddXmlAttribute(document, root, "Type", exception.GetType().FullName);
                AddXmlAttribute(document, root, "Message", exception.Message);

                //
                // Retrieve all properties of the exception object.
                //
                properties = exception.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                for (int i = 0; i < properties.Length; i++)
                {
                    property = properties[i];

                    //
                    // Ignore a node which was inherited from the Exception class.
                    //
                    if (property.DeclaringType == typeof(Exception))
                    {
                        continue;
                    }

                    if (property.Name == "Message")
                    {
                        continue;
                    }

                    //
                    // Convert the property value into its string representation.
                    //
                    bool canProcessValue = false;
                    // The text comes from SerializeObjectToXml: primitives formatted, other
                    // objects only through an overridden ToString, otherwise "". An empty text
                    // makes AddXmlAttribute leave out the Value attribute.
                    str = SerializeObjectToXml(property.GetValue(exception, null),
                        // Has ability to process the string.
                        out canProcessValue);

                    //
                    // Create an XML container for the property information of some exception.
                    //
                    propertyExceptionElement = document.CreateElement("PropertyNode");
                    AddXmlAttribute(document, propertyExceptionElement, "Name", property.Name);
                    AddXmlAttribute(document, propertyExceptionElement, "Value", str);
                    AddXmlAttribute(document, propertyExceptionElement, "Type", property.PropertyType.FullName);
                    XmlNode propertyNode = root.AppendChild(propertyExceptionElement);
                }

                //
                // Retrieve a list of stack frames.
                //
                if (objectValues == null)
                {
                    // Without captured data, the frames come from the exception's own stack trace
                    // and are written to XML only; no argument records are made for them.
                    frames = new StackTrace(exception).GetFrames();
                    for (int i = 0; i < frames.Length; i++)
                    {
                        frame = frames[i];
                        CreateXmlStackFrame(document, root, frame);
                    }
                }
                else
                {
                    // Each captured item is expected to keep its StackFrame in a non-public
                    // instance field; reflection takes the first field whose type is StackFrame.
                    enumerator = objectValues.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        diagnosticsCapture = enumerator.Current;

                        //
                        // Retrieve the current stack frame object wrapped into a DiagnosticsCapture object.
                        //
                        FieldInfo field = diagnosticsCapture.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(StackFrame)).FirstOrDefault();
                        stackFrame = field.GetValue(diagnosticsCapture) as StackFrame;

                        // Reset for each frame, so a frame without captured arguments does not
                        // inherit the previous frame's values.
                        capturedDatum = null;

                        //
                        // Try to retrieve method arguments associated with a stack frame object.
                        //
                        if (capturedArguments.ContainsKey(stackFrame) == true)
                        {
                            capturedDatum = capturedArguments[stackFrame];
                        }

                        // The XML frame and the argument record are written in the same loop, so
                        // the n-th captured StackFrame element matches the n-th MethodArgumentData
                        // of this exception.
                        CreateXmlStackFrame(document, root, stackFrame);

                        CreateXmlStackFrame(stackFrame, capturedDatum, exceptionData);
                    }
                }

                //
                // Process the inner exception
                //
                if (exception.InnerException != null)
                {
                    // The inner exception is nested inside this exception's element, so a chain A,
                    // B, C becomes Exception > InnerException > InnerException.
                    exceptionElement = document.CreateElement("InnerException");
                    CreateXmlException(document, exception.InnerException, exceptionElement, parameters);
                    XmlNode inner = root.AppendChild(exceptionElement);
                }
            }
            catch (Exception e)
            {
                String str1 = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Writes a single deflate-compressed stream: Int16 format version 1001, Int16 count of
        /// ExceptionData entries, then each entry's own WriteData output in list order. The result
        /// is stored base64-encoded as the text of a Content element under root. The count is cast
        /// to Int16, so the reader takes the list size as a 16-bit number.
        /// </summary>
        static void CreateXmlExceptionData(XmlDocument document, XmlElement root, List<ExceptionData> exceptionData)
        {
            MemoryStream baseStream = null;
            DeflateStream compressionStream = null;
            string binaryStr = null;

            try
            {
                //
                // Allocate a memory stream to hold the compressed binary data.
                //
                using (baseStream = new MemoryStream())
                {
                    //
                    // Allocate a deflate compression stream to write binary data.
                    //
                    using (compressionStream = new DeflateStream(baseStream, CompressionMode.Compress))
                    {
                        //
                        // Create a binary writer on top of the compression stream.
                        //
                        BinaryWriter binaryWriter = new BinaryWriter(compressionStream);

                        //
                        // Writes the logging format version.
                        //
                        binaryWriter.Write(ExceptionLoggerHelpers.LogOverallFormatVersion);

                        //
                        // Save the argument data.
                        //
                        binaryWriter.Write((Int16)exceptionData.Count);
                        exceptionData.ForEach(ed => ed.WriteData(binaryWriter));

                        //
                        // Flush the binary writer.
                        //
                        binaryWriter.Flush();

                        //
                        // Close the compression stream.
                        //
                        compressionStream.Close();

                        //
                        // Convert the binary stream into a base64 string for export into XML file.
                        //
                        binaryStr = Convert.ToBase64String(baseStream.ToArray());
                        // Base64 keeps the binary data valid as XML element text.
                        AddXmlElement(document, root, "Content", binaryStr);
                        binaryWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Builds one MethodArgumentData for a frame and always adds it, even empty when
        /// methodArguments is null. The array is read positionally: for an instance method slot 0
        /// holds this and parameters start at slot 1, for a static method they start at slot 0.
        /// Example: instance Foo(int a, string b) with [obj, 5, "x"] gives entries this, a = "5 @
        /// 0x5" and b = "x".
        /// </summary>
        static void CreateXmlStackFrame(StackFrame stackFrame, Object[] methodArguments, ExceptionData exceptionData)
        {
            MethodArgumentData methodArgumentData = null;
            int parameterIndex = 0;
            ParameterInfo[] parameters = null;
            Object parameterValue = null;
            int i = 0;
            ParameterInfo parameter = null;

            try
            {
                //
                // Create an exception logging data object to contain metadata about an exception parameter.
                //
                methodArgumentData = new MethodArgumentData();

                //
                // If the method arguments are correctly captured on the crash, we can
                // add argument metadata with actual values.
                //
                if (methodArguments != null)
                {
                    //
                    // Retrieve metadata about a method corresponding to the stack frame number.
                    //
                    MethodBase method = stackFrame.GetMethod();

                    //
                    // For the non-static methods, increment the index
                    // to find the first actual method parameter value.
                    //
                    parameterIndex = 0;
                    if (!method.IsStatic)
                    {
                        //
                        // Extract the value of the implicit "this" argument.
                        //
                        parameterValue = methodArguments[0];
                        // For this, the type and assembly are taken from the value itself, since
                        // there is no declared parameter to read them from.
                        CreateMethodArgumentData(parameterValue, "this", parameterValue.GetType().FullName, parameterValue.GetType().Assembly.GetName().Name, methodArgumentData);

                        //
                        // Start parsing argument values corresponding with method parameter metadata.
                        //
                        parameterIndex = 1;
                    }

                    //
                    // Extract method parameters.
                    //
                    parameters = stackFrame.GetMethod().GetParameters();
                    for (i = 0; i < parameters.Length; i++)
                    {
                        //
                        // Extract the value and the metadata associated with the parameter.
                        //
                        parameterValue = methodArguments[parameterIndex];
                        parameter = parameters[i];

                        // The declared parameter type and its assembly are passed as a fallback;
                        // they are used only when the value is null.
                        CreateMethodArgumentData(parameterValue, parameter.Name, parameter.ParameterType.FullName, parameter.ParameterType.Assembly.GetName().Name, methodArgumentData);

                        //
                        // Advance to the next argument.
                        //
                        parameterIndex += 1;
                    }
                }

                //
                // Finally link the collection of arguments corresponding
                // to the method to the crash logging data object.
                //
                exceptionData.MethodArguments.Add(methodArgumentData);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Delegates the signature text to ExceptionLoggerObjectHelpers.GetMethodSignature; the
        /// result becomes the Method attribute of each StackFrame element.
        /// </summary>
        static string BuildMethodName(MethodBase methodInfo)
        {
            try
            {
                return ExceptionLoggerObjectHelpers.GetMethodSignature(methodInfo);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Writes one StackFrame element. File name, line and column come from debug symbols:
        /// without them GetFileName returns null and the Name attribute is omitted, while line and
        /// column read 0 and are still written as "0". IL offset and metadata token locate the code
        /// even without symbols.
        /// </summary>
        static void CreateXmlStackFrame(XmlDocument document, XmlElement root, StackFrame stackFrame)
        {
            XmlElement stackFrameNode = null;
            int fileLineNumber = 0;

            try
            {
                //
                // Create a new stack frame element and fill it with metadata.
                //
                stackFrameNode = document.CreateElement("StackFrame");
                AddXmlAttribute(document, stackFrameNode, "Method", BuildMethodName(stackFrame.GetMethod()));
                AddXmlAttribute(document, stackFrameNode, "Assembly", stackFrame.GetMethod().DeclaringType.Assembly.GetName().Name);
                AddXmlAttribute(document, stackFrameNode, "Type", stackFrame.GetMethod().DeclaringType.FullName);
                AddXmlAttribute(document, stackFrameNode, "Name", stackFrame.GetFileName());
                fileLineNumber = stackFrame.GetFileLineNumber();
                AddXmlAttribute(document, stackFrameNode, "FileLineNumber", fileLineNumber.ToString(CultureInfo.InvariantCulture));
                // The same variable is reused to hold the column number.
                fileLineNumber = stackFrame.GetFileColumnNumber();
                AddXmlAttribute(document, stackFrameNode, "FileColumnNumber", fileLineNumber.ToString(CultureInfo.InvariantCulture));
                AddXmlAttribute(document, stackFrameNode, "ILOffset", stackFrame.GetILOffset());
                AddXmlAttribute(document, stackFrameNode, "MethodToken", stackFrame.GetMethod().MetadataToken);

                //
                // Add the new stack frame node.
                //
                root.AppendChild(stackFrameNode);
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Adds the attribute only when value is non-null and its text is non-empty; otherwise the
        /// element simply lacks it, so readers must treat a missing attribute as null or empty.
        /// ToString is called a second time to set the value.
        /// </summary>
        static void AddXmlAttribute(XmlDocument document, XmlElement root, string name, object value)
        {
            XmlAttribute xmlAttribute = null;

            try
            {
                string objStr = (value == null) ? string.Empty : value.ToString();

                //
                // Pack into the element's attribute.
                //
                if (!string.IsNullOrEmpty(objStr))
                {
                    xmlAttribute = document.CreateAttribute(name);
                    xmlAttribute.Value = value.ToString();
                    XmlAttribute addedAttrib = root.Attributes.Append(xmlAttribute);
                }
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Unlike AddXmlAttribute, always adds the element, even with empty text; value must not be
        /// null because its ToString is called directly. InnerText escapes markup characters such
        /// as &lt; and &amp;.
        /// </summary>
        static void AddXmlElement(XmlDocument document, XmlElement root, string name, object value)
        {
            XmlElement xmlElement = null;

            try
            {
                xmlElement = document.CreateElement(name);
                xmlElement.InnerText = value.ToString();
                XmlNode addedNode = root.AppendChild(xmlElement);
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Records the runtime type of a non-null value rather than the declared one: an object
        /// parameter holding 5 is logged as System.Int32. For null, the declared type name and
        /// assembly name passed in are kept.
        /// </summary>
        static void CreateMethodArgumentData(object value, string name, string typeName, string assemblyName, MethodArgumentData methodArgument)
        {
            string propertyTypeText = null;
            string propertyTypeAssemblyText = null;
            ParameterData parameter = null;

            try
            {
                //
                // Convert the value into a human-readable string and store the value inside the argumet.
                //
                propertyTypeText = (value == null) ? typeName : value.GetType().FullName;
                propertyTypeAssemblyText = (value != null) ? value.GetType().Assembly.GetName().Name : assemblyName;

                parameter = CreateMethodArgumentData(value, name, propertyTypeText, propertyTypeAssemblyText);

                //
                // Add the argument.
                //
                methodArgument.Arguments.Add(parameter);

            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Creates a ParameterData with 0 as its second constructor argument, where the field
        /// overload passes the field's metadata token, and sets its text value. Values that are not
        /// recognized primitives also get their fields recorded.
        /// </summary>
        static ParameterData CreateMethodArgumentData(object value, string name, string typeName, string assemblyName)
        {

            ParameterData parameter = null;
            bool canProcessValue = false;

            try
            {
                parameter = new ParameterData(name, 0, typeName, assemblyName);
                parameter.Value = SerializeObjectToXml(value, out canProcessValue);

                //
                // If the argument couldn't be handled via the conversion routine - try to process it by hand.
                //
                if (canProcessValue == false)
                {
                    // Reached for every non-primitive, even one with a useful ToString, because
                    // SerializeObjectToXml reports false for all of them. An empty string also
                    // lands here, since its formatted text is empty; null never does, as it
                    // formats to "<null>".
                    CreateMethodArgumentData(value, parameter);
                }

                return parameter;
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Records every public and non-public, static and instance field returned for the value's
        /// runtime type as a child ParameterData with its declared type, metadata token and text
        /// value. Field values are not expanded further, so the walk is only one level deep and
        /// cannot loop on object cycles. value must not be null.
        /// </summary>
        static void CreateMethodArgumentData(object value, ParameterData parameter)
        {
            FieldInfo[] fields = null;
            int fieldIndex = 0;
            FieldInfo field = null;
            Object fieldValue = null;
            string elementTypeText = null;
            string elementTypeAssemblyText = null;
            ParameterData fieldParameter = null;
            bool canProcessValue = false;

            try
            {
                //
                // Retrieve all the informations about the properties of some object
                //
                fields = value.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);

                for (fieldIndex = 0; fieldIndex < fields.Length; ++fieldIndex)
                {
                    field = fields[fieldIndex];
                    fieldValue = field.GetValue(value);

                    elementTypeText = field.FieldType.FullName;
                    elementTypeAssemblyText = field.FieldType.Assembly.GetName().Name;
                    fieldParameter = new ParameterData(field.Name, field.MetadataToken, elementTypeText, elementTypeAssemblyText);

                    fieldParameter.Value = SerializeObjectToXml(fieldValue, out canProcessValue);
                    parameter.InstanceProperties.Add(fieldParameter);
                }
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Returns text and reports whether it came from the primitive formatter. Null, strings,
        /// numbers, chars, booleans and enums give their formatted text with isPreprocessed true.
        /// Other values give false, plus their ToString text only when it differs from the type's
        /// full name. The default Object.ToString returns that name, so an instance of a class
        /// without an override yields "", while a DateTime yields its current-culture text.
        /// </summary>
        static string SerializeObjectToXml(object value, out bool isPreprocessed)
        {
            string s = null;
            string valueToString = null;

            try
            {
                s = PrimitiveTypeToString(value);

                //
                // We can process a lot of primitive .NET types.
                //
                if (string.IsNullOrEmpty(s) == false)
                {
                    isPreprocessed = true;
                    return s;
                }
                //
                // Boy, it's a complicated thing.
                //
                else
                {
                    isPreprocessed = false;

                    // value is non-null here, because null has already been formatted as "<null>".
                    valueToString = value.ToString();

                    //
                    // If the overriden ToString - returned something...
                    //
                    if (string.IsNullOrEmpty(valueToString) == false)
                    {
                        //
                        // ...other than the place-holder...
                        //
                        if (value.GetType().FullName != valueToString)
                        {
                            return valueToString;
                        }
                    }

                    // Reached when ToString returns null, "" or just the type name, so an object
                    // with no useful text is logged as an empty value.
                    return string.Empty;
                }
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Example: 255 gives "255 @ 0xFF". For a negative value the hex shows the full 64-bit
        /// two's complement: -1 gives "-1 @ 0xFFFFFFFFFFFFFFFF".
        /// </summary>
        static string LongToString(long value)
        {
            try
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "{0} @ 0x{1}", value, value.ToString("X", CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Example: 65535 gives "65535 @ 0xFFFF"; unsigned values never show a sign.
        /// </summary>
        static string ULongToString(ulong value)
        {
            try
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "{0} @ 0x{1}", value, value.ToString("X", CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                string str = e.ToString();
                throw;
            }
        }

        /// <summary>
        /// Formats null and a fixed set of built-in types; everything else returns "", which
        /// callers read as not handled. Types are matched exactly, so a boxed nullable arrives as
        /// its underlying type, while decimal, DateTime and IntPtr fall through to the empty
        /// result.
        /// </summary>
        static string PrimitiveTypeToString(object value)
        {
            Type type = null;
            Int32 intValue = 0;
            Boolean booleanValue = false;
            float f = 0;
            try
            {
                //
                // Retrieve the type of value.
                //
                if (value == null)
                {
                    return "<null>";
                }

                type = value.GetType();

                //
                // Check for a set of primitive types.
                //
                if (type == typeof(string))
                {
                    // Returned as is, so an empty string looks the same as an unhandled type to
                    // callers.
                    return (string)value;
                }
                else if (type == typeof(Int64))
                {
                    return LongToString((Int64)value);
                }
                else if (type == typeof(UInt64))
                {
                    return ULongToString((UInt64)value);
                }
                else if (type == typeof(Int32))
                {
                    // Signed types narrower than 64 bits are widened to long first, so negatives
                    // show 16 hex digits: (short)-2 gives "-2 @ 0xFFFFFFFFFFFFFFFE".
                    return LongToString((Int32)value);
                }
                else if (type == typeof(UInt32))
                {
                    return ULongToString((UInt32)value);
                }
                else if (type == typeof(Int16))
                {
                    return LongToString((Int16)value);
                }
                else if (type == typeof(UInt16))
                {
                    return ULongToString((UInt16)value);
                }
                else if (type == typeof(Char))
                {
                    Char c = (Char)value;
                    // The hex part is the UTF-16 code unit: 'A' gives "A @ 0x41".
                    return string.Format(CultureInfo.InvariantCulture, "{0} @ 0x{1}", c, ((Int32)c).ToString("X", CultureInfo.InvariantCulture));
                }
                else if (type == typeof(SByte))
                {
                    return LongToString((SByte)value);
                }
                else if (type == typeof(Byte))
                {
                    return ULongToString((Byte)value);
                }
                else if (type == typeof(Single))
                {
                    f = (Single)value;
                    // The invariant culture always uses a dot as decimal separator: 1.5f gives
                    // "1.5" on any machine.
                    return f.ToString(CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Double))
                {
                    return ((Double)value).ToString(CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Boolean))
                {
                    booleanValue = (Boolean)value;
                    // Written as "True" or "False".
                    return booleanValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (type.IsEnum == true)
                {
                    // Enums become "name = number @ 0xhex": a member Red with value 2 gives "Red =
                    // 2 @ 0x2", and a flags combination shows its comma-separated names before the
                    // number.
                    intValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    return string.Format(CultureInfo.InvariantCulture, "{0} = {1} @ 0x{2}", value.ToString(), intValue, intValue.ToString("X", CultureInfo.InvariantCulture));
                }

                //
                // Other stuff can be processed/retrieved only on the receiving side.
                //
                return string.Empty;
            }
            catch (Exception e)
            {
                String str = e.ToString();
                throw;
            }
        }
    }
}
