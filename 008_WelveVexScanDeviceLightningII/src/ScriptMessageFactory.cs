using System;
using System.Globalization;
using System.Xml;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.Base.ScriptMessaging;

namespace WelveVex.ScanDevice.LightningII
{
    /// <summary>
    /// Creates error or report messages from xml code with the information of the message.
    /// </summary>
    /// <remarks>
    /// A report or error message xml is produced in the marking system whenever lua calls the system to inform of runtime error messages.
    /// Users use Renbetix.Util.report() to send user informational messages to the application scrip message component.
    /// </remarks>
    internal static class ScriptMessageFactory
    {
        /// <summary>
        /// Creates a script message object (error or report message object).
        /// </summary>
        /// <param name="scriptMessageType">Type of the script message.</param>
        /// <param name="xmlCode">The xml code to be used to get information about the message.</param>
        /// <returns>Error or report message object.</returns>
        public static ScriptMessage CreateScriptMessage(ScriptMessageType scriptMessageType, string xmlCode)
        {
            switch (scriptMessageType)
            {
                case ScriptMessageType.ReportMessage:
                    return CreateReportMessage(xmlCode);
                case ScriptMessageType.ErrorMessage:
                    return CreateErrorMessage(xmlCode);
                default:
                    break;
            }
            // Any message type other than report or error yields null, so callers must handle a
            // null result.
            return null;
        }

        /// <summary>
        /// Creates an error message object.
        /// </summary>
        /// <param name="xmlCode">The xml code to be used to get information about the error message.</param>
        /// <returns>Error message object.</returns>
        private static ErrorMessage CreateErrorMessage(string xmlCode)
        {
            ErrorMessage scriptMessage = new ErrorMessage();
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException on malformed or empty input; nothing here catches it, so
            // the caller sees the exception.
            doc.LoadXml(xmlCode);

            // Only a root element named exactly "ScriptError" is read (case-sensitive); any other
            // root gives an empty ErrorMessage.
            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.Name == "ScriptError")
                {
                    // The loop variable is XmlElement, so a text, comment or whitespace child node
                    // under ScriptError makes the cast throw InvalidCastException.
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        switch (element.Name)
                        {
                            case "ScriptErrorMessage":
                                scriptMessage.Error = element.InnerText;
                                break;
                            case "MessageType":
                                scriptMessage.ErrorMessageType = GetMessageType(element.InnerText);
                                break;
                            // A nested ScriptError is parsed recursively from its own outer XML;
                            // if several appear, only the last one is kept as the child.
                            case "ScriptError":
                                scriptMessage.ChildErrorMessage = CreateErrorMessage(element.OuterXml);
                                break;
                            // Each StackTrace element adds one frame, in document order, so the
                            // frame list follows the order in the XML.
                            case "StackTrace":
                                ScriptStackFrame frame = CreateStackFrame(element.InnerXml);
                                scriptMessage.ScriptStackFrames.Add(frame);
                                break;
                        }
                    }
                }
            }
            return scriptMessage;
        }

        /// <summary>
        /// Creates a report message object.
        /// </summary>
        /// <param name="xmlCode">The xml code to be used to get information about the report message.</param>
        /// <returns>Report message object.</returns>
        private static ReportMessage CreateReportMessage(string xmlCode)
        {
            ReportMessage scriptMessage = new ReportMessage();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlCode);

            foreach (XmlNode node in doc.ChildNodes)
            {
                // Report messages use the same ScriptError root and ScriptErrorMessage element as
                // errors; if the element repeats, the last text wins.
                if (node.Name == "ScriptError")
                {
                    foreach (XmlElement element in node.ChildNodes)
                    {
                        if (element.Name == "ScriptErrorMessage")
                        {
                            scriptMessage.Text = element.InnerText;
                        }
                    }
                }
            }
            return scriptMessage;
        }

        /// <summary>
        /// Creates a script stack frame.
        /// </summary>
        /// <param name="xmlCode">The xml code to be used to get information about the stack frame.</param>
        /// <returns>Script stack frame.</returns>
        private static ScriptStackFrame CreateStackFrame(string xmlCode)
        {
            ScriptStackFrame stackFrame = new ScriptStackFrame();

            XmlDocument doc = new XmlDocument();
            // The inner XML of a StackTrace is wrapped in a new RecentItem element so that its
            // fragment of child elements can be parsed without a single root.
            XmlElement node = doc.CreateElement("RecentItem");
            node.InnerXml = xmlCode;
            // This is always true because the element was just created with this name.
            if (node.Name == "RecentItem")
            {
                foreach (XmlNode element in node.ChildNodes)
                {
                    switch (element.Name)
                    {
                        case "ChunkName":
                            stackFrame.ChunkName = Convert.ToString(GetChunkName(element.InnerText), CultureInfo.InvariantCulture);
                            break;
                        case "FunctionName":
                            stackFrame.FunctionName = Convert.ToString(element.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "Line":
                            // Convert.ToInt32 throws FormatException on non-numeric line text and
                            // returns 0 for null; an empty Line element throws.
                            stackFrame.LineNumber = Convert.ToInt32(element.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }

            return stackFrame;
        }

        /// <summary>
        /// Gets the chunk name.
        /// </summary>
        /// <param name="chunkNameTag">The chunk name tag.</param>
        /// <returns>The name of the chunk.</returns>
        private static string GetChunkName(string chunkNameTag)
        {
            // A frame tagged "[C]" (any case) has no chunk name and yields null.
            if (string.Compare("[C]", chunkNameTag, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return null;
            }

            if (chunkNameTag.Length >= 3)
            {
                // Text not wrapped in brackets is returned unchanged; a bracketed tag loses its
                // brackets.
                if (chunkNameTag[0] == '[' && chunkNameTag[chunkNameTag.Length - 1] == ']')
                {
                    chunkNameTag = chunkNameTag.Substring(1, chunkNameTag.Length - 2);
                    if (chunkNameTag.Length > 1)
                    {
                        string[] parts = chunkNameTag.Split(new char[] { ' ' });
                        if (parts.Length > 1)
                        {
                            // For a bracketed tag like [string "init"], the second word loses its
                            // first and last characters, giving init; other bracketed tags return
                            // the inner text, e.g. "[main]" gives "main".
                            if (string.Compare(parts[0], "string", StringComparison.OrdinalIgnoreCase) == 0 && parts[1].Length > 0)
                            {
                                return parts[1].Substring(1, parts[1].Length - 2);
                            }
                        }
                    }
                }
                else
                {
                    return chunkNameTag;
                }
            }
            return chunkNameTag;
        }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        /// <param name="messageTypeString">String that represents the type of the message. Could be RuntimeErrorMessage, CompileErrorMessage or SpecialErrorMessage.</param>
        /// <returns>Type of the message.</returns>
        private static ErrorMessageType GetMessageType(string messageTypeString)
        {
            if (string.Compare(messageTypeString, "RuntimeErrorMessage", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ErrorMessageType.RuntimeErrorMessage;
            }

            if (string.Compare(messageTypeString, "CompileErrorMessage", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ErrorMessageType.CompileErrorMessage;
            }

            if (string.Compare(messageTypeString, "SpecialErrorMessage", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ErrorMessageType.SpecialErrorMessage;
            }

            // Unknown or missing type strings fall back to RuntimeErrorMessage rather than failing.
            return ErrorMessageType.RuntimeErrorMessage;
        }
    }
}
