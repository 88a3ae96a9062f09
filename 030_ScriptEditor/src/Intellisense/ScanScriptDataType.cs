namespace ScriptEditor.Intellisense
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type datatype for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// </summary>
    public class ScanScriptDataType : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptDataType class.
        /// </summary>
        public ScanScriptDataType()
            : base()
        {
            // The collection starts empty so that deserialization and Description work before any
            // description is added.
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
                // The text is chosen from the per-language list by the helper; this getter never
                // stores anything.
                return ScriptIntellisenseHelper.GetDescriptionOfUniqueLanguage(this.descriptions);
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

        /// <summary>
        /// Gets or sets HelpLink associated with this item.
        /// </summary>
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
        #endregion public properties

        #region override public methods
        /// <summary>
        /// Method to return data meant for intellisense drop down list.
        /// </summary>
        /// <param name="args">extra arguments.</param>
        /// <param name="parentDataBlockSet">parent data set.</param>
        /// <returns>data to be shown in intellisense dropdown.</returns>
        public override IEnumerable<CodeCompletionData> GetCompletionData(object args, Collection<IntellisenseDataBlock> parentDataBlockSet)
        {
            // A data type has no members, so dot completion after it always lists nothing.
            return new Collection<CodeCompletionData>();
        }
        #endregion override public methods

        #region override public properties
        /// <summary>
        /// Gets or sets the entity type.
        /// </summary>
        [XmlIgnore]
        public override CodeCompletionDataProviderType EntityType
        {
            get { return CodeCompletionDataProviderType.DataType; }
        }
        #endregion override public properties

        #region private members
        /// <summary>
        /// Descriptions.
        /// </summary>
        private Collection<Description> descriptions;

        /// <summary>
        /// Image type.
        /// </summary>
        private ImageType imageKey;

        /// <summary>
        /// HelpLink associated with this item.
        /// </summary>
        private string helpLink;
        #endregion private members
    }
}
