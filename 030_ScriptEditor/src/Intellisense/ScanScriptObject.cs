namespace ScriptEditor.Intellisense
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type external object for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// </summary>
    public class ScanScriptObject : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptObject class.
        /// </summary>
        public ScanScriptObject()
            : base()
        {
            // All four collections start empty so that the completion and lookup loops never meet
            // null.
            this.functionSet = new Collection<ScanScriptFunction>();
            this.propertySet = new Collection<ScanScriptProperty>();
            this.classSet = new Collection<ScanScriptClass>();
            this.descriptions = new Collection<Description>();
        }
        #endregion constructor

        #region public properties
        /// <summary>
        /// Gets or sets the descriptions.
        /// </summary>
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
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                // The text is chosen from the per-language list by the helper at each read.
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.descriptions);
            }
        }


        /// <summary>
        /// Gets or sets the function set.
        /// </summary>
        public Collection<ScanScriptFunction> FunctionSet
        {
            get 
            {
                return this.functionSet; 
            }

            set 
            {
                this.functionSet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the property set.
        /// </summary>
        public Collection<ScanScriptProperty> PropertySet
        {
            get 
            {
                return this.propertySet; 
            }

            set 
            {
                this.propertySet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the class set.
        /// </summary>
        public Collection<ScanScriptClass> ClassSet
        {
            get 
            {
                return this.classSet; 
            }

            set 
            {
                this.classSet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the image key.
        /// </summary>
        public ImageType ImageKey
        {
            get 
            {
                return this.imageKey; 
            }

            set 
            {
                this.imageKey = value; 
            }
        }
        #endregion public properties

        #region internal methods
        /// <summary>
        /// Method to return data meant for intellisense drop down list.
        /// </summary>
        /// <returns>data for intellisense</returns>
        internal Collection<CodeCompletionData> GetCompletionData()
        {
            // The list order is nested classes first, then functions, then properties.
            var dataColl = new Collection<CodeCompletionData>();
            foreach (var nestedClass in this.classSet)
            {
                dataColl.Add(new CodeCompletionData(nestedClass.Name, nestedClass.Description, nestedClass.ImageKey));
            }

            foreach (var func in this.functionSet)
            {
                // Functions are described with the object's name as parent, so the signature reads
                // Object.Function(...).
                dataColl.Add(new CodeCompletionData(func.Name, func.GetFunctionDescription(this.Name), func.ImageKey));
            }

            foreach (var prop in this.propertySet)
            {
                dataColl.Add(new CodeCompletionData(prop.Name, prop.Description, prop.ImageKey));
            }

            return dataColl;
        }

        /// <summary>
        /// Gets the insight data.
        /// </summary>
        /// <param name="inputNamespace">The input namespace.</param>
        /// <returns>insight data</returns>
        internal Collection<CodeCompletionItemInsightData> GetInsightData(IList<string> inputNamespace)
        {
            // The namespace list runs innermost first, so with two parts the last one names a
            // nested class and the first names its member.
            if (inputNamespace.Count == 2)
            {
                var nestedClass = ScriptIntellisenseHelper.GetEntityInEntitySet(this.ClassSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptClass;
                if (nestedClass != null)
                {
                    // Only the member name goes on to the class; the class itself has already been
                    // matched.
                    return nestedClass.GetInsightData(inputNamespace[0]);
                }
            }

            // With one part left, the name refers directly to a function of this object.
            if (inputNamespace.Count == 1)
            {
                var function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, inputNamespace[0]) as ScanScriptFunction;
                if (function != null)
                {
                    return function.GetFunctionOverloadInsightData(this.Name);
                }
            }

            // Deeper paths, or names that do not resolve, give an empty list.
            return new Collection<CodeCompletionItemInsightData>();
        }

        /// <summary>
        /// Gets the default overload number in case more than 1 overloads exists and nothing is supplied.
        /// </summary>
        /// <param name="functionName">name of function.</param>
        /// <param name="argCount">arguments count.</param>
        /// <returns>default method number.</returns>
        internal int GetDefaultOverloadNumber(string functionName, int argCount)
        {
            foreach (var function in this.functionSet)
            {
                // Function names are matched ignoring case, and only the first match counts.
                if (string.Compare(functionName, function.Name, System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return function.GetDefaultOverloadNumber(argCount);
                }
            }

            // -1 means no function of that name exists on this object.
            return -1;
        }
        #endregion internal methods

        #region override public methods
        /// <summary>
        /// Method to return data meant for intellisense drop down list.
        /// </summary>
        /// <param name="args">extra arguments.</param>
        /// <param name="parentDataBlockSet">parent data set.</param>
        /// <returns>data to be shown in intellisense dropdown.</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // Arguments and parent blocks are ignored, because an object's members do not depend
            // on context.
            return this.GetCompletionData();
        }
        #endregion override public methods

        #region override public properties
        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        [XmlIgnore]
        public override CodeCompletionDataProviderType EntityType
        {
            get { return CodeCompletionDataProviderType.Object; }
        }
        #endregion override public properties

        #region override public methods
        /// <summary>
        /// Creates the completion data for provided information.
        /// </summary>
        /// <param name="entityName">Name of the entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>code completion data.</returns>
        public override CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // Overload index 0 is used when the caller gives none.
            return this.GetCompletionDataProviderForProvidedInformation(entityName, parentDataBlockSet, 0);
        }

        /// <summary>
        /// Creates the completion data for provided information.
        /// </summary>
        /// <param name="entityName">Name of the entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <param name="returnTypeIndex">index of overload if function.</param>
        /// <returns>code completion data.</returns>
        public override CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName, Collection<IntellisenseDataBlock> parentDataBlockSet, int returnTypeIndex)
        {
            // The search order is functions, then properties, then nested classes; when a name
            // appears in more than one set, the first set wins.
            List<IEnumerable<CodeCompletionDataProviderBase>> entitySet = new List<IEnumerable<CodeCompletionDataProviderBase>>();
            entitySet.Add(this.functionSet);
            entitySet.Add(this.propertySet);
            entitySet.Add(this.classSet);

            foreach (IEnumerable<CodeCompletionDataProviderBase> entities in entitySet)
            {
                var result = ScriptIntellisenseHelper.GetEntityInCodeCompletionProviderSet(entities, entityName, parentDataBlockSet, returnTypeIndex);
                if (result != null)
                {
                    return result;
                }
            }

            // Null, not an empty result, tells the caller the name is not a member of this object.
            return null;
        }

        /// <summary>
        /// Gets the completion data for function return type.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>all the possible return types of function.</returns>
        public override IList<CodeCompletionDataProviderBase> GetReturnTypesOfFunction(string functionName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            return ScriptIntellisenseHelper.GetReturnTypesOfFunctionInFunctionSet(this.functionSet, functionName, parentDataBlockSet);
        }
        #endregion override public methods

        #region private members
        /// <summary>
        /// Descriptions.
        /// </summary>
        private Collection<Description> descriptions;

        /// <summary>
        /// Function Set.
        /// </summary>
        private Collection<ScanScriptFunction> functionSet;

        /// <summary>
        /// Property Set.
        /// </summary>
        private Collection<ScanScriptProperty> propertySet;

        /// <summary>
        /// Class Set.
        /// </summary>
        private Collection<ScanScriptClass> classSet;

        /// <summary>
        /// Image type.
        /// </summary>
        private ImageType imageKey;
        #endregion private members
    }
}
