using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the data set of namespaces used in the Intellisense
    /// </summary>
    public class ScanScriptLibrary : CodeCompletionDataProviderBase
    {
        #region Fields

        Collection<Description> descriptions;
        Collection<ScanScriptLibrary> librarySet;
        Collection<ScanScriptFunction> functionSet;
        Collection<ScanScriptProperty> propertySet;
        Collection<ScanScriptClass> classSet;
        Collection<ScanScriptEnum> enumSet;

        ImageType imageKey;
        string helpLink;

        #endregion Fields

        #region Properties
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
        /// Gets the description in the language of the operating system.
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
        /// Gets or sets the library set.
        /// </summary>
        /// <value>The library set.</value>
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
        /// <value>The function set.</value>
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
        /// <value>The property set.</value>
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
        /// <value>The class set.</value>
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
        /// Gets or sets the enum set.
        /// </summary>
        /// <value>The enum set.</value>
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

        public string HelpLink
        {
            get
            {
                return this.helpLink;
            }
            set
            {
                this.helpLink = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptLibrary"/> class.
        /// </summary>
        public ScanScriptLibrary()
        {
            this.librarySet = new Collection<ScanScriptLibrary>();
            this.functionSet = new Collection<ScanScriptFunction>();
            this.propertySet = new Collection<ScanScriptProperty>();
            this.classSet = new Collection<ScanScriptClass>();
            this.enumSet = new Collection<ScanScriptEnum>();
            this.descriptions = new Collection<Description>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Items are ordered libraries, classes, functions, properties, enums.
        /// </summary>
        internal Collection<CodeCompletionData> GetCompletionData()
        {
            var completionDataSet = new Collection<CodeCompletionData>();

            foreach (var library in this.librarySet)
            {
                completionDataSet.Add(new CodeCompletionData(library.Name, library.Description, library.ImageKey));
            }

            foreach (var @class in this.classSet)
            {
                completionDataSet.Add(new CodeCompletionData(@class.Name, @class.Description, @class.ImageKey));
            }

            foreach (var function in this.functionSet)
            {
                completionDataSet.Add(new CodeCompletionData(function.Name, function.GetFunctionDescription(this.Name), function.ImageKey));
            }

            foreach (var property in this.propertySet)
            {
                completionDataSet.Add(new CodeCompletionData(property.Name, property.Description, property.ImageKey));
            }

            foreach (var enumerator in this.enumSet)
            {
                completionDataSet.Add(new CodeCompletionData(enumerator.Name, enumerator.Description, enumerator.ImageKey));
            }

            return completionDataSet;
        }

        /// <summary>
        /// The path is read from its last element back to the first, with the outermost name last.
        /// Matched library names are removed from the caller's list, so the caller's list is
        /// changed. After the libraries, two names left mean class and function: element 1 is the
        /// class and element 0 the function. One name left means a function of this library.
        /// </summary>
        internal Collection<CodeCompletionItemInsightData> GetInsightData(IList<string> inputNamespace)
        {
            // An empty path, or a path that matches nothing, gives an empty collection.
            if (inputNamespace.Count > 0)
            {
                ScanScriptLibrary library = ScriptIntellisenseHelper.GetEntityInEntitySet(this.librarySet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptLibrary;

                if (library != null)
                {
                    inputNamespace.RemoveAt(inputNamespace.Count - 1);
                    return library.GetInsightData(inputNamespace);
                }
                else if (inputNamespace.Count == 2)
                {
                    ScanScriptClass @class = ScriptIntellisenseHelper.GetEntityInEntitySet(this.ClassSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptClass;

                    if (@class != null)
                    {
                        return @class.GetInsightData(inputNamespace[0]);
                    }
                }
                else if (inputNamespace.Count == 1)
                {
                    ScanScriptFunction function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, inputNamespace[0]) as ScanScriptFunction;

                    if (function != null)
                    {
                        return function.GetFunctionOverloadInsightData(this.Name);
                    }
                }
            }
            return new Collection<CodeCompletionItemInsightData>();
        }

        /// <summary>
        /// Walks the path the same way as GetInsightData and also removes names from the caller's
        /// list; -1 means not found.
        /// </summary>
        internal int GetDefaultOverloadNumber(IList<string> inputNamespace, int argCount)
        {
            if (inputNamespace.Count > 0)
            {
                ScanScriptLibrary library = ScriptIntellisenseHelper.GetEntityInEntitySet(librarySet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptLibrary;

                if (library != null)
                {
                    inputNamespace.RemoveAt(inputNamespace.Count - 1);
                    return library.GetDefaultOverloadNumber(inputNamespace, argCount);
                }
                else if (inputNamespace.Count == 2)
                {
                    ScanScriptClass @class = ScriptIntellisenseHelper.GetEntityInEntitySet(ClassSet, inputNamespace[inputNamespace.Count - 1]) as ScanScriptClass;

                    if (@class != null)
                    {
                        return @class.GetDefaultOverloadNumber(inputNamespace[0], argCount);
                    }
                }
                else if (inputNamespace.Count == 1)
                {
                    ScanScriptFunction function = ScriptIntellisenseHelper.GetEntityInEntitySet(functionSet, inputNamespace[0]) as ScanScriptFunction;

                    if (function != null)
                    {
                        return function.GetDefaultOverloadNumber(argCount);
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Gets the completion data.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The Completion Data applicable for the current entity.</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args,
                                                                          Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            return this.GetCompletionData();
        }

        /// <summary>
        /// Gets the type of code completion provider entity.
        /// </summary>
        /// <returns>The type of code completion provider entity.</returns>
        [XmlIgnore]
        public override CodeCompletionDataProviderType EntityType
        {
            get
            {
                return CodeCompletionDataProviderType.Namespace;
            }
        }

        /// <summary>
        /// Gets the completion data provider for provided information.
        /// </summary>
        /// <param name="entityName">Name of the user variable/ pre defined entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The Completion data provider for provided information.</returns>
        public override CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            return this.GetCompletionDataProviderForProvidedInformation(entityName, parentDataBlockSet, 0);
        }

        /// <summary>
        /// Gets the completion data provider for provided information.
        /// </summary>
        /// <param name="entityName">Name of the user variable/ pre defined entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <param name="returnTypeIndex">Index of the return type.</param>
        /// <returns>The Completion data provider for provided information.</returns>
        public override CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName,
                                                                                                       Collection<IntellisenseDataBlock> parentDataBlockSet,
                                                                                                       int returnTypeIndex)
        {
            // Search order is libraries, classes, functions, properties, then enums; the first
            // match wins, so a nested library hides a class or member of the same name.
            var hierarchy = new List<IEnumerable<CodeCompletionDataProviderBase>>();
            hierarchy.Add(this.librarySet);
            hierarchy.Add(this.classSet);
            hierarchy.Add(this.functionSet);
            hierarchy.Add(this.propertySet);
            hierarchy.Add(this.enumSet);

            foreach (var set in hierarchy)
            {
                CodeCompletionDataProviderBase providerEntity = ScriptIntellisenseHelper.GetEntityInCodeCompletionProviderSet(set, entityName, parentDataBlockSet, returnTypeIndex);

                if (providerEntity != null)
                {
                    return providerEntity;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the return types of the function specified.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The return types of the function.</returns>
        public override IList<CodeCompletionDataProviderBase> GetReturnTypesOfFunction(string functionName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            return ScriptIntellisenseHelper.GetReturnTypesOfFunctionInFunctionSet(functionSet, functionName, parentDataBlockSet);
        }

        #endregion Methods
    }
}
