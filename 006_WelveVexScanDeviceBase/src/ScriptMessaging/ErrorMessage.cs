using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace WelveVex.ScanDevice.Base.ScriptMessaging
{
    /// <summary>
    /// Defines those types of messages that relate to an error.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ErrorMessage : ScriptMessage
    {
        /// <summary>
        /// Initializes a new instance of the ErrorMessage class.
        /// </summary>
        public ErrorMessage()
        {
            // Created here so that formatting and enumeration never see a null frame list.
            this.ScriptStackFrames = new Collection<ScriptStackFrame>();
        }

        /// <summary>
        /// Gets the type of this message.
        /// </summary>
        public override ScriptMessageType ScriptMessageType
        {
            get { return ScriptMessageType.ErrorMessage; }
        }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        public string Error
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection of script stack frames.
        /// </summary>
        [ComVisible(false)]
        public Collection<ScriptStackFrame> ScriptStackFrames
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the child error message of this object.
        /// </summary>
        public ErrorMessage ChildErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the error message type.
        /// </summary>
        public ErrorMessageType ErrorMessageType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the string representation of the message.
        /// </summary>
        /// <returns>String representing the message.</returns>
        public override string ToString()
        {
            string text = string.Empty;

            switch (this.ErrorMessageType)
            {
                case ErrorMessageType.CompileErrorMessage:
                    // Indentation starts at zero; nested runtime errors add one tab per level.
                    text = GetCompileErrorMessageString(this, 0);
                    break;

                case ErrorMessageType.RuntimeErrorMessage:
                    text = GetRuntimeErrorMessage(this, 0);
                    break;
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                // Empty output, or an unhandled message type, is replaced by "Unknown".
                text = "Unknown";
            }

            return text;
        }

        /// <summary>
        /// Gets the compile error messages.
        /// </summary>
        /// <param name="compileErrorMessage">Compile error message.</param>
        /// <param name="indentCount">Indent count.</param>
        /// <returns>String containing the error message.</returns>
        public static string GetCompileErrorMessageString(ErrorMessage compileErrorMessage, int indentCount)
        {
            StringBuilder errorMessageBuilder = new StringBuilder();
            string indentText = new string('\t', indentCount);
            // Requires at least one stack frame and reports only the first; an empty collection
            // throws.
            errorMessageBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0}Syntax Error : {1} in script module '{2}' at line '{3}'.", indentText, compileErrorMessage.Error, compileErrorMessage.ScriptStackFrames[0].ChunkName, compileErrorMessage.ScriptStackFrames[0].LineNumber));

            return errorMessageBuilder.ToString();
        }

        /// <summary>
        /// Gets the runtime error messages.
        /// </summary>
        /// <param name="runtimeErrorMessage">Runtime error message object.</param>
        /// <param name="indentCount">Indent count.</param>
        /// <returns>String containing the error message.</returns>
        public static string GetRuntimeErrorMessage(ErrorMessage runtimeErrorMessage, int indentCount)
        {
            StringBuilder errorMessageBuilder = new StringBuilder();

            // Guards the increment below against overflow on very deep nesting.
            if (indentCount < int.MaxValue)
            {
                string indentText = new string('\t', indentCount);
                errorMessageBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0}{1}", indentText, runtimeErrorMessage.Error));
                if ((runtimeErrorMessage.ChildErrorMessage != null) && !string.IsNullOrEmpty(runtimeErrorMessage.ChildErrorMessage.Error))
                {
                    // The child is printed before this message's own frames, one tab deeper; a
                    // child with an empty Error is skipped along with its chain.
                    errorMessageBuilder.Append(GetRuntimeErrorMessage(runtimeErrorMessage.ChildErrorMessage, ++indentCount));
                }

                foreach (ScriptStackFrame scriptStackFrame in runtimeErrorMessage.ScriptStackFrames)
                {
                    // Frames without a chunk name are left out of the trace.
                    if (!string.IsNullOrEmpty(scriptStackFrame.ChunkName))
                    {
                        errorMessageBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0}In script module '{1}'{2}, at line '{3}'", indentText, scriptStackFrame.ChunkName, GetFunctionNameErrorTrace(scriptStackFrame.FunctionName), scriptStackFrame.LineNumber));
                    }
                }
            }

            return errorMessageBuilder.ToString();
        }

        /// <summary>
        /// Gets the function name error trace.
        /// </summary>
        /// <param name="functionName">Function name.</param>
        /// <returns>Function name error trace.</returns>
        private static string GetFunctionNameErrorTrace(string functionName)
        {
            if (!string.IsNullOrEmpty(functionName))
            {
                return string.Format(CultureInfo.CurrentCulture, ", in function '{0}'", functionName);
            }

            // An empty string lets the call site insert nothing when no function name exists.
            return string.Empty;
        }
    }
}
