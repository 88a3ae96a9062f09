namespace ScriptEditor.Intellisense
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Class for data of type enum for scan script intellisense. It shows intellisense when typed in
    /// in the script editor window.
    /// </summary>
    public class ScanScriptEnum : CodeCompletionDataProviderBase
    {
        #region constructor
        /// <summary>
        /// Creates a new instance of ScanScriptEnum class.
        /// </summary>
        public ScanScriptEnum()
            : base()
        {
            // Both collections start empty so that enumeration never meets null on a freshly made
            // instance.
            this.propertySet = new Collection<ScanScriptProperty>();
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

        #region internal methods

        /// <summary>
        /// Method to return data meant for intellisense drop down list.
        /// </summary>
        /// <returns>data for intellisense</returns>
        internal Collection<CodeCompletionData> GetCompletionData()
        {
            // Only the enum's values, which are held as properties, are listed; the enum's own
            // description is not added.
            var dataColl = new Collection<CodeCompletionData>();
            foreach (var prop in this.propertySet)
            {
                // Each value keeps its own image key, so values can show icons that differ from
                // the enum's.
                dataColl.Add(new CodeCompletionData(prop.Name, prop.Description, prop.ImageKey));
            }

            return dataColl;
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
            // Arguments and parent blocks are ignored, because enum members do not depend on
            // context.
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
            get { return CodeCompletionDataProviderType.Enum; }
        }
        #endregion override public properties

        #region private members
        /// <summary>
        /// Descriptions.
        /// </summary>
        private Collection<Description> descriptions;

        /// <summary>
        /// Property Set.
        /// </summary>
        private Collection<ScanScriptProperty> propertySet;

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
