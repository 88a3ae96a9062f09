using System.Runtime.InteropServices;


namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Represents the COM visible class for the script stack frame.
    /// </summary>
    [ComVisible(true)]
	[ClassInterface (ClassInterfaceType.AutoDual)]
    public class ScriptStackFrame
    {
        /// <summary>
        /// Initializes a new instance of the ScriptStackFrame class.
        /// </summary>
        public ScriptStackFrame()
        {
        }

        /// <summary>
        /// Instance of the object created.
        /// </summary>
        /// <param name="chunkName">
        /// A parameter used to initialize the ChunkName property.
        /// </param>
        /// <param name="functionName">
        /// A parameter used to initialize the FunctionName property.
        /// </param>
        /// <param name="lineNumber">
        /// A parameter used to initialize the LineNumber property.
        /// </param>
        public ScriptStackFrame(string chunkName, string functionName, int lineNumber)
        {
            // The values are stored as given, with no checks.
            ChunkName = chunkName;
            FunctionName = functionName;
            LineNumber = lineNumber;
        }

        /// <summary>
        /// The LineNumber property returns the linenumber of the given stack.
        /// </summary>
        public int LineNumber
        {
            get;
            set;
        }

        /// <summary>
        /// The ChunkName property returns the name of the file which contain the source location associated with the given stack.
        /// </summary>
        public string ChunkName
        {
            get;
            set;
        }

        /// <summary>
        /// The FunctionName property returns the name of the function for which the stack frame is running currently. If it is anonymous function, the property will return an empty string.
        /// </summary>
        public string FunctionName
        {
            get;
            set;
        }
    }
}
