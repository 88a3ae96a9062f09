using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the class structure used in Intellisense.
    /// </summary>
    public class ScanScriptClass : CodeCompletionDataProviderBase
    {
        #region Fields
        ImageType imageKey;
        string helpLink;
        Collection<Description> descriptions;
        Collection<ScanScriptFunction> functionSet;
        Collection<ScanScriptProperty> propertySet;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the image key.
        /// </summary>
        /// <value>The image key.</value>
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

        /// <summary>
        /// Gets or sets the help link.
        /// </summary>
        /// <value>The help link.</value>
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

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptClass"/> class.
        /// </summary>
        public ScanScriptClass()
        {
            this.functionSet = new Collection<ScanScriptFunction>();
            this.propertySet = new Collection<ScanScriptProperty>();
            this.descriptions = new Collection<Description>();
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets the completion data.
        /// </summary>
        /// <returns>The completion data of the functions and properties of this class.</returns>
        internal Collection<CodeCompletionData> GetCompletionData()
        {
            // Functions are listed before properties; each function's description is built with
            // this class's name as its prefix.
            var completionDataSet = new Collection<CodeCompletionData>();

            foreach (var function in this.functionSet)
            {
                completionDataSet.Add(new CodeCompletionData(function.Name, function.GetFunctionDescription(this.Name), function.ImageKey));
            }

            foreach (var property in this.propertySet)
            {
                completionDataSet.Add(new CodeCompletionData(property.Name, property.Description, property.ImageKey));
            }

            return completionDataSet;
        }

        /// <summary>
        /// Returns an empty collection, never null, when no function of that name exists.
        /// </summary>
        internal Collection<CodeCompletionItemInsightData> GetInsightData(string functionName)
        {
            ScanScriptFunction function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, functionName) as ScanScriptFunction;

            if (function != null)
            {
                return function.GetFunctionOverloadInsightData(this.Name);
            }
            return new Collection<CodeCompletionItemInsightData>();
        }

        /// <summary>
        /// -1 means the function was not found in this class.
        /// </summary>
        internal int GetDefaultOverloadNumber(string functionName, int argCount)
        {
            ScanScriptFunction function = ScriptIntellisenseHelper.GetEntityInEntitySet(this.functionSet, functionName) as ScanScriptFunction;

            if (function != null)
            {
                return function.GetDefaultOverloadNumber(argCount);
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
                return CodeCompletionDataProviderType.Class;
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
            // With no index given, the first return type, index 0, is used.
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
            // Functions are searched before properties, so a function shadows a property of the
            // same name.
            var hierarchy = new List<IEnumerable<CodeCompletionDataProviderBase>>();
            hierarchy.Add(this.functionSet);
            hierarchy.Add(this.propertySet);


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
            return ScriptIntellisenseHelper.GetReturnTypesOfFunctionInFunctionSet(this.functionSet, functionName, parentDataBlockSet);
        }
        #endregion Methods
    }
}
