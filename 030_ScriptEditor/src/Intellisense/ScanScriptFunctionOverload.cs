/*
 * Describes one overload of a script function for code completion and turns it into the header and
 * body text of an insight tooltip. GetOverloadInsightData builds a CodeCompletionItemInsightData:
 * its header joins the return types, the name (optionally namespace-qualified) and the argument
 * list, and its description joins the overload description, one line per parameter and the error
 * code. Descriptions and error codes are stored as per-language Description collections and
 * reduced to one string through ScriptIntellisenseHelper. DeepCopy rebuilds the parameters,
 * descriptions and return types, so the copy shares no collections with the original.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the functions definitions for Intellisense.
    /// </summary>
    public class ScanScriptFunctionOverload
    {
        #region Fields

        /// <summary>
        /// Stored and copied, but the header methods format the name passed to them rather than
        /// this field.
        /// </summary>
        string methodSignatureName;
        Collection<ScanScriptFunctionParameter> parameterList;
        Collection<Description> descriptions;
        Collection<Description> errorCodeSet;
        /// <summary>
        /// Plain type names; more than one is allowed, and they are shown comma-separated in front
        /// of the function name.
        /// </summary>
        Collection<string> returnTypes;
        /// <summary>
        /// Not written to or read from XML because StartIndex is XmlIgnore, so a deserialized
        /// overload has 0 here until it is set.
        /// </summary>
        int startIndex;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the start index.
        /// </summary>
        /// <value>The start index.</value>
        [XmlIgnore]
        public int StartIndex
        {
            get
            {
                return this.startIndex;
            }
            set
            {
                this.startIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the method signature.
        /// </summary>
        /// <value>The name of the method signature.</value>
        public string MethodSignatureName
        {
            get
            {
                return this.methodSignatureName;
            }
            set
            {
                this.methodSignatureName = value;
            }
        }

        /// <summary>
        /// Gets or sets the parameter list.
        /// </summary>
        /// <value>The parameter list.</value>
        public Collection<ScanScriptFunctionParameter> ParameterList
        {
            get
            {
                return this.parameterList;
            }
            set
            {
                this.parameterList = value;
            }
        }

        /// <summary>
        /// Gets or sets the descriptions.
        /// </summary>
        /// <value>The descriptions.</value>
        public Collection<Description> Descriptions
        {
            get
            {
                return this.descriptions;
            }
            set
            {
                this.descriptions = value;
            }
        }

        /// <summary>
        /// Gets the description in the language of operating system.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.descriptions);
            }
        }

        /// <summary>
        /// Gets or sets the error code set.
        /// </summary>
        /// <value>The error code set.</value>
        public Collection<Description> ErrorCodeSet
        {
            get
            {
                return this.errorCodeSet;
            }
            set
            {
                this.errorCodeSet = value;
            }
        }

        /// <summary>
        /// Gets the error code in the language of the Operating System.
        /// </summary>
        /// <value>The error code.</value>
        public string ErrorCode
        {
            get
            {
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.errorCodeSet);
            }
        }

        /// <summary>
        /// Gets or sets the return types.
        /// </summary>
        /// <value>The return types.</value>
        public Collection<string> ReturnTypes
        {
            get
            {
                return this.returnTypes;
            }

            set
            {
                this.returnTypes = value;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptFunctionOverload"/> class.
        /// </summary>
        public ScanScriptFunctionOverload()
        {
            // Every collection starts empty, so the formatting and copy loops can run on an
            // overload that had nothing assigned.
            this.parameterList = new Collection<ScanScriptFunctionParameter>();
            this.descriptions = new Collection<Description>();
            this.errorCodeSet = new Collection<Description>();
            this.returnTypes = new Collection<string>();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Gets the argument string.
        /// </summary>
        /// <returns>The argument string.</returns>
        internal string GetArgumentString()
        {
            // For parameters (int x) and (string s), the loop builds "int x, string s, " and the
            // trim leaves "int x, string s"; no parameters gives an empty string.
            string returnString = string.Empty;

            foreach (var parameter in this.parameterList)
            {
                returnString += string.Format(CultureInfo.InvariantCulture, "{0} {1}, ", parameter.FunctionParameterType, parameter.ParameterName);
            }

            return returnString.TrimEnd(new char[] { ' ', ',' });
        }

        /// <summary>
        /// Renames this overload in place; copies made earlier by DeepCopy keep the old name.
        /// </summary>
        internal void ChangeFunctionName(string newName)
        {
            this.methodSignatureName = newName;
        }

        internal CodeCompletionItemInsightData GetOverloadInsightData(string methodSignatureName)
        {
            return new CodeCompletionItemInsightData() { Header = this.GetOverloadHeader(methodSignatureName), Description = this.GetOverloadDescription() };
        }

        internal CodeCompletionItemInsightData GetOverloadInsightData(string methodSignatureName, string parentNamespace)
        {
            // With parentNamespace "Lib", name "Foo", one return type int and one parameter int x,
            // the header reads "int Lib.Foo(int x)".
            return new CodeCompletionItemInsightData() { Header = this.GetOverloadHeader(methodSignatureName, parentNamespace), Description = this.GetOverloadDescription() };
        }


        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns>The deep copy.</returns>
        public ScanScriptFunctionOverload DeepCopy()
        {
            // Parameters and descriptions are copied through their own DeepCopy, so later edits to
            // the copy's lists or entries do not reach this overload.
            var overload = new ScanScriptFunctionOverload();
            overload.MethodSignatureName = String.Copy(this.methodSignatureName);
            overload.StartIndex = this.startIndex;

            foreach (var parameter in this.parameterList)
            {
                overload.ParameterList.Add(parameter.DeepCopy());
            }

            foreach (var description in this.descriptions)
            {
                overload.descriptions.Add(description.DeepCopy());
            }

            foreach (var description in this.errorCodeSet)
            {
                overload.errorCodeSet.Add(description.DeepCopy());
            }

            foreach (var returnType in this.returnTypes)
            {
                overload.ReturnTypes.Add(String.Copy(returnType));
            }
            return overload;
        }


        private string GetReturnTypeString()
        {
            string returnString = string.Empty;

            // Same join-and-trim as GetArgumentString: ["int", "bool"] becomes "int, bool".
            for (int index = 0; index < returnTypes.Count; index++)
            {
                returnString += returnTypes[index] + ", ";
            }

            returnString = returnString.TrimEnd(new char[] { ' ', ',' });
            return returnString;
        }

        private string GetOverloadHeader(string methodSignatureName)
        {
            return this.GetOverloadHeader(methodSignatureName, string.Empty);
        }

        private string GetOverloadHeader(string methodSignatureName, string parentNamespace)
        {
            string functionName = methodSignatureName;

            // A null or empty namespace leaves the name unqualified.
            if (!string.IsNullOrEmpty(parentNamespace))
            {
                functionName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", parentNamespace, methodSignatureName);
            }

            // With no return types the header starts with a space, as in " Foo()".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}({2})", GetReturnTypeString(), functionName, GetArgumentString());
        }

        private string GetOverloadDescription()
        {
            string returnString = string.Empty;

            foreach (var parameter in this.parameterList)
            {
                // Each parameter adds its own line ending in a newline, formatted by
                // ScanScriptFunctionParameter.GetDescription.
                returnString += parameter.GetDescription();
            }

            // Layout is the description, a blank line, the parameter lines, then the error code;
            // with no parameters the description and error code end up separated by three
            // newlines.
            return string.Format(CultureInfo.InvariantCulture, "{0}\n\n{1}\n{2}", this.Description, returnString, this.ErrorCode);
        }
        #endregion Methods
    }
}
