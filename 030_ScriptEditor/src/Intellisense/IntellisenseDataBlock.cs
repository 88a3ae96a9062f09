namespace ScriptEditor.Intellisense
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for intellisense global data block. Each internal object is written in the xml file separately.
    /// And thereby is analysed by the lexor individually.
    /// </summary>
    public class IntellisenseDataBlock : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of IntellisenseDataBlock class.
        /// </summary>
        public IntellisenseDataBlock()
            : base()
        {
            // Every set starts empty so that the completion and lookup code never has to test for
            // null.
            this.librarySet = new Collection<ScanScriptLibrary>();
            this.functionSet = new Collection<ScanScriptFunction>();
            this.classSet = new Collection<ScanScriptClass>();
            this.dataTypeset = new Collection<ScanScriptDataType>();
            this.enumSet = new Collection<ScanScriptEnum>();
            this.keywordSet = new Collection<ScanScriptKeyword>();
            this.objectSet = new Collection<ScanScriptObject>();
            this.variableSet = new Collection<ScanScriptVariable>();
        }
        #endregion constructor

        #region public properties
        /// <summary>
        /// Gets or sets the library set.
        /// </summary>
        public Collection<ScanScriptLibrary> LibrarySet
        {
            get 
            {
                return this.librarySet; 
            }

            set 
            {
                this.librarySet = value; 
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
        /// Gets or sets the data set.
        /// </summary>
        public Collection<ScanScriptDataType> DataTypeset
        {
            get 
            {
                return this.dataTypeset; 
            }

            set 
            {
                this.dataTypeset = value; 
            }
        }

        /// <summary>
        /// Gets or sets the enum set.
        /// </summary>
        public Collection<ScanScriptEnum> EnumSet
        {
            get 
            {
                return this.enumSet; 
            }

            set 
            {
                this.enumSet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the keyword set.
        /// </summary>
        public Collection<ScanScriptKeyword> KeywordSet
        {
            get 
            {
                return this.keywordSet; 
            }

            set 
            {
                this.keywordSet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the variable set.
        /// </summary>
        public Collection<ScanScriptVariable> VariableSet
        {
            get 
            {
                return this.variableSet; 
            }

            set 
            {
                this.variableSet = value; 
            }
        }

        /// <summary>
        /// Gets or sets the object set.
        /// </summary>
        public Collection<ScanScriptObject> ObjectSet
        {
            get 
            {
                return this.objectSet; 
            }

            set 
            {
                this.objectSet = value; 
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
            // The list order is libraries, functions, classes, data types, enums, keywords, then
            // variables.
            var dataColl = new Collection<CodeCompletionData>();
            foreach (var lib in this.librarySet)
            {
                dataColl.Add(new CodeCompletionData(lib.Name, lib.Description, lib.ImageKey));
            }

            foreach (var func in this.functionSet)
            {
                // Top-level functions use the form without a parent, so no prefix is shown.
                dataColl.Add(new CodeCompletionData(func.Name, func.GetFunctionDescription(), func.ImageKey));
            }

            foreach (var cls in this.classSet)
            {
                dataColl.Add(new CodeCompletionData(cls.Name, cls.Description, cls.ImageKey));
            }

            foreach (var data in this.dataTypeset)
            {
                dataColl.Add(new CodeCompletionData(data.Name, data.Description, data.ImageKey));
            }

            foreach (var Enum in this.enumSet)
            {
                dataColl.Add(new CodeCompletionData(Enum.Name, Enum.Description, Enum.ImageKey));
            }

            foreach (var keyword in this.keywordSet)
            {
                dataColl.Add(new CodeCompletionData(keyword.Name, keyword.Description, keyword.ImageKey));
            }

            foreach (var var in this.variableSet)
            {
                // Variables have no image key of their own; they always use the variable image.
                dataColl.Add(new CodeCompletionData(var.VariableName, var.Description, ImageType.ScanScriptVariable));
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
            // The list runs innermost first, and its last element is the outermost name; the list
            // passed in is changed by the removals below.
            if (inputNamespace.Count > 0)
            {
                // Libraries are tried before objects, so a library shadows an object of the same
                // name.
                var library = ScriptIntellisenseHelper.GetEntityInEntitySet(this.librarySet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptLibrary;
                if (library != null)
                {
                    // The matched outer name is removed before handing the rest to the library,
                    // which then resolves the remaining parts.
                    inputNamespace.RemoveAt(inputNamespace.Count - 1);
                    return library.GetInsightData(inputNamespace);
                }

                var emoObject = ScriptIntellisenseHelper.GetEntityInEntitySet(this.ObjectSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptObject;
                if (emoObject != null)
                {
                    inputNamespace.RemoveAt(inputNamespace.Count - 1);
                    return emoObject.GetInsightData(inputNamespace);
                }

                // Only a single bare name is looked up as a global function; classes at this level
                // give no hints.
                if (inputNamespace.Count == 1)
                {
                    var function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, inputNamespace[0]) as ScanScriptFunction;
                    if (function != null)
                    {
                        return function.GetFunctionOverloadInsightData();
                    }
                }
            }

            // An empty namespace or an unresolved name gives an empty list, never null.
            return new Collection<CodeCompletionItemInsightData>();
        }

        /// <summary>
        /// Gets the default overload number in case more than 1 overloads exists and nothing is supplied.
        /// </summary>
        /// <param name="inputNamespace">namesapce of function.</param>
        /// <param name="argCount">arguments count.</param>
        /// <returns>default method number.</returns>
        internal int GetDefaultOverloadNumber(IList<string> inputNamespace, int argCount)
        {
            // As in GetInsightData, the list runs innermost first and is changed in place when a
            // library matches.
            if (inputNamespace.Count > 0)
            {
                var library = ScriptIntellisenseHelper.GetEntityInEntitySet(this.librarySet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptLibrary;
                if (library != null)
                {
                    inputNamespace.RemoveAt(inputNamespace.Count - 1);
                    return library.GetDefaultOverloadNumber(inputNamespace, argCount);
                }

                // With two parts, a class is tried before an object with the same outer name.
                if (inputNamespace.Count == 2)
                {
                    var scriptClass = ScriptIntellisenseHelper.GetEntityInEntitySet(this.ClassSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptClass;
                    if (scriptClass != null)
                    {
                        // The innermost part, the function name, is passed on with the argument
                        // count.
                        return scriptClass.GetDefaultOverloadNumber(inputNamespace[0], argCount);
                    }

                    var emoObject = ScriptIntellisenseHelper.GetEntityInEntitySet(this.objectSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptObject;
                    if (emoObject != null)
                    {
                        return emoObject.GetDefaultOverloadNumber(inputNamespace[0], argCount);
                    }
                }

                if (inputNamespace.Count == 1)
                {
                    var function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, inputNamespace[0]) as ScanScriptFunction;
                    if (function != null)
                    {
                        return function.GetDefaultOverloadNumber(argCount);
                    }
                }
            }

            // -1 means no matching function was found on any path.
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
            get 
            { 
                return CodeCompletionDataProviderType.IntellisenseDataBlock; 
            }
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
        /// <param name="returnTypeIndex">index of the overload if function.</param>
        /// <returns>code completion data.</returns>
        public override CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName, Collection<IntellisenseDataBlock> parentDataBlockSet, int returnTypeIndex)
        {
            // The search order sets precedence: libraries, classes, functions, data types, enums,
            // keywords, objects, then variables; the first set with a match wins.
            List<IEnumerable<CodeCompletionDataProviderBase>> entitySet = new List<IEnumerable<CodeCompletionDataProviderBase>>();
            entitySet.Add(this.librarySet);
            entitySet.Add(this.classSet);
            entitySet.Add(this.functionSet);
            entitySet.Add(this.dataTypeset);
            entitySet.Add(this.enumSet);
            entitySet.Add(this.keywordSet);
            entitySet.Add(this.objectSet);
            entitySet.Add(this.variableSet);

            foreach (IEnumerable<CodeCompletionDataProviderBase> entities in entitySet)
            {
                var result = ScriptIntellisenseHelper.GetEntityInCodeCompletionProviderSet(entities, entityName, parentDataBlockSet, returnTypeIndex);
                if (result != null)
                {
                    return result;
                }
            }

            // Null tells the caller that no entity in this block has that name.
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
        /// Library set.
        /// </summary>
        private Collection<ScanScriptLibrary> librarySet;
  
        /// <summary>
		/// Function Set.
		/// </summary>
        private Collection<ScanScriptFunction> functionSet;

        /// <summary>
		/// Class Set.
		/// </summary>
        private Collection<ScanScriptClass> classSet;
  
        /// <summary>
        /// Data set.
        /// </summary>
        private Collection<ScanScriptDataType> dataTypeset;

        /// <summary>
        /// Enum set.
        /// </summary>
        private Collection<ScanScriptEnum> enumSet;

        /// <summary>
        /// Keyword set.
        /// </summary>
        private Collection<ScanScriptKeyword> keywordSet;

        /// <summary>
        /// Object set.
        /// </summary>
        private Collection<ScanScriptObject> objectSet;

        /// <summary>
		/// Variable Set.
		/// </summary>
        private Collection<ScanScriptVariable> variableSet;
        #endregion private members
    }
}
