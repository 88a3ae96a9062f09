using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the paramater information for the overloads of function.
    /// </summary>
    public class ScanScriptFunctionParameter
    {
        #region Fields

        string parameterName;
        Collection<Description> parameterDescriptions;
        string functionParameterType;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>The name of the parameter.</value>
        [XmlAttribute("Name")]
        public string ParameterName
        {
            get
            {
                return this.parameterName;
            }
            set
            {
                this.parameterName = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the function parameter.
        /// </summary>
        /// <value>The type of the function parameter.</value>
        [XmlAttribute("Type")]
        public string FunctionParameterType
        {
            get
            {
                return this.functionParameterType;
            }
            set
            {
                this.functionParameterType = value;
            }
        }

        /// <summary>
        /// Gets or sets the parameter descriptions.
        /// </summary>
        /// <value>The parameter descriptions.</value>
        public Collection<Description> ParameterDescriptions
        {
            get
            {
                return this.parameterDescriptions;
            }
            set
            {
                this.parameterDescriptions = value;
            }
        }

        /// <summary>
        /// Gets the parameter description in the language of the operating system.
        /// </summary>
        /// <value>The parameter description.</value>
        public string ParameterDescription
        {
            get
            {
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.parameterDescriptions);
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptFunctionParameter"/> class.
        /// </summary>
        public ScanScriptFunctionParameter()
        {
            this.parameterDescriptions = new Collection<Description>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptFunctionParameter"/> class.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        public ScanScriptFunctionParameter(string parameterName, Collection<Description> description, string type)
        {
            this.parameterName = parameterName;
            // The given collection is stored as is, not copied, so the caller and this parameter
            // share it.
            this.parameterDescriptions = description;
            functionParameterType = type;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// One line per parameter, e.g. "int count : \t&lt;description&gt;\n"; the tab aligns the
        /// descriptions.
        /// </summary>
        internal string GetDescription()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} : \t{2}\n", this.functionParameterType, this.parameterName, this.ParameterDescription);
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns>The deep copy.</returns>
        public ScanScriptFunctionParameter DeepCopy()
        {
            // Descriptions are copied one by one; String.Copy throws if the name or type is null.
            var parameterDescriptionsCopy = new Collection<Description>();

            for (int index = 0; index < this.parameterDescriptions.Count; index++)
            {
                parameterDescriptionsCopy.Add(this.parameterDescriptions[index].DeepCopy());
            }
            return new ScanScriptFunctionParameter(String.Copy(this.parameterName), parameterDescriptionsCopy, String.Copy(this.functionParameterType));
        }        
        #endregion Methods
    }
}
