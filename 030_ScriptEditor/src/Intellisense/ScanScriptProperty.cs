using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Represents the property definitions in Scanscript which can be used in Intellisense code completion.
    /// </summary>
    public class ScanScriptProperty : CodeCompletionDataProviderBase
    {
        #region Fields

        Collection<Description> descriptions;
        ImageType imageKey;
        string propertyType;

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
        /// Gets the description of the operating system's language.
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
        /// Gets or sets the type of the property.
        /// </summary>
        /// <value>The type of the property.</value>
        public string PropertyType
        {
            get
            {
                return this.propertyType;
            }
            set
            {
                this.propertyType = value;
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

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanScriptProperty"/> class.
        /// </summary>
        public ScanScriptProperty()
        {
            this.descriptions = new Collection<Description>();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Gets the completion data of the object whose name matches the property type.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="parentDataBlockSet">The parent data block set.</param>
        /// <returns>The Completion Data applicable for the current entity.</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args,
                                                                                   Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // Looks up the property's type by name in every data block, ignoring case, and returns
            // the members of the first object that matches.
            foreach (var dataBlock in parentDataBlockSet)
            {
                foreach (var dataObject in dataBlock.ObjectSet)
                {
                    if (String.Compare(dataObject.Name, this.propertyType, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return dataObject.GetCompletionData();
                    }
                }
            }
            // When the type is not defined anywhere, an empty set is returned instead of null.
            return new Collection<CodeCompletionData>();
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
                return CodeCompletionDataProviderType.Property;
            }
        }

        /// <summary>
        /// Deeps the copy.
        /// </summary>
        /// <returns>The deep copy</returns>
        public ScanScriptProperty DeepCopy()
        {
            // Name is shared, not copied. PropertyType and HelpLink are copied when set,
            // and stay null otherwise.
            var property = new ScanScriptProperty()
            {
                Name = this.Name,
                ImageKey = this.imageKey,
                PropertyType = this.propertyType == null ? null : String.Copy(this.propertyType),
                HelpLink = this.helpLink == null ? null : String.Copy(this.helpLink)
            };

            foreach (var description in this.Descriptions)
            {
                property.Descriptions.Add(description.DeepCopy());
            }
            return property;
        }
        #endregion Methods
    }
}
