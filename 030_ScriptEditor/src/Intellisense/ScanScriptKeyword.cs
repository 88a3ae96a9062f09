namespace ScriptEditor.Intellisense
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type keyword for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// </summary>
    public class ScanScriptKeyword : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptKeyword class.
        /// </summary>
        public ScanScriptKeyword()
            : base()
        {
            // The collection starts empty so that Description and serialization always have a list
            // to work with.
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
        /// Gets or sets a value indicating whether [suppress auto complete].
        /// </summary>
        public bool SuppressAutoComplete
        {
            get
            {
                return this.suppressAutoComplete;
            }

            set
            {
                this.suppressAutoComplete = value;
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
            // A keyword has no members, so dot completion after it always lists nothing.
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
            get { return CodeCompletionDataProviderType.Keyword; }
        }
        #endregion override public properties

        #region private members
        /// <summary>
        /// Descriptions.
        /// </summary>
        private Collection<Description> descriptions;

        /// <summary>
        /// Suppress auto complete.
        /// </summary>
        private bool suppressAutoComplete;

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
