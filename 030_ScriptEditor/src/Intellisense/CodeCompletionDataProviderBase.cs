using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents a base class for providing the code completion data by each entity.
    /// </summary>
    public abstract class CodeCompletionDataProviderBase
    {

        #region Fields

        private string name;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the name of this object which uniquely identifies it within the enclosing ScanScriptObject.
        /// </summary>
        /// <value>The name of this object.</value>
        [XmlAttribute]
        public virtual string Name
        {
            // Virtual so derived entities can change lookup names; serialized as an XML attribute
            // rather than an element.
            get
            {
                return name;
            }
            set 
            {
                name = value; 
            }
        }

        /// <summary>
        /// Gets the type of code completion provider entity.
        /// </summary>
        /// <returns>The type of code completion provider entity.</returns>
        public abstract CodeCompletionDataProviderType EntityType { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the completion data.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The Completion Data applicable for the current entity.</returns>
        public abstract IEnumerable<CodeCompletionData> GetCompletionData(object args,
                                                                          Collection<IntellisenseDataBlock> parentDataBlockSet);

        /// <summary>
        /// Gets the completion data provider for provided information.
        /// </summary>
        /// <param name="entityName">Name of the user variable/ pre defined entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The Completion data provider for provided information.</returns>
        public virtual CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName,
                                                                                                       Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // Default for leaf entities: no nested provider, so callers treat null as "nothing
            // further to resolve".
            return null;
        }


        /// <summary>
        /// Gets the completion data provider for provided information.
        /// </summary>
        /// <param name="entityName">Name of the user variable/ pre defined entity.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <param name="returnTypeIndex">Index of the return type.</param>
        /// <returns>The Completion data provider for provided information.</returns>
        public virtual CodeCompletionDataProviderBase GetCompletionDataProviderForProvidedInformation(string entityName,
                                                                                                       Collection<IntellisenseDataBlock> parentDataBlockSet,
                                                                                                       int returnTypeIndex)
        {
            // Same null default as the two-argument overload; containers override both and forward
            // the two-argument form with index 0.
            return null;
        }

        /// <summary>
        /// Gets the return types of the function specified.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The return types of the function.</returns>
        public virtual IList<CodeCompletionDataProviderBase> GetReturnTypesOfFunction(string functionName, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // Null, not an empty list, means this entity kind has no functions; callers must check
            // for null.
            return null;
        }
        #endregion Methods        
    }
}
