namespace ScanMaster.NewStructure
{
    #region Using Directives

    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using Ixtador.Forms.Cad;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

    #endregion

    /// <summary>
    /// Represents a project type preference for a 2D project.
    /// </summary>
    [XmlRoot("Preferences")]
    public class TwoDProjectTypePreference : IProjectTypePreference
    {
        #region Fields (9) 

        /// <summary>
        /// Stays null until set or loaded; SaveToXml empties it when a layout reset is pending.
        /// </summary>
        private string dockLayoutSettings;
        private Collection<RibbonQatItem> qatItems;
        private GridStyle gridStyle;
        private Collection<string> fontList;
        private Size textEditorFontComboSize;
        private SnappingInfo snappingInfo;
        private PreferredDesignerColors preferredDesignerColors;
        private WeakEventHandler<ApplicationPreferenceChangedEventArgs> applicationPreferenceChanged;
        private SurfaceMarkingPreferences surfaceMarkingPreferences;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the TwoDProjectTypePreference class.
        /// </summary>
        public TwoDProjectTypePreference()
        {
            // Assign the weak event handler for the ApplicationPreferenceChanged event
            applicationPreferenceChanged = new WeakEventHandler<ApplicationPreferenceChangedEventArgs>();
            // By Default the grid style is off
            gridStyle = Ixtador.Forms.Cad.GridStyle.None;
            // Set the default font combo size
            textEditorFontComboSize = new Size(50, 20);

            // Initialize the list of recently used fonts
            fontList = new Collection<string>();
            // Initialize the snapping info
            snappingInfo = new SnappingInfo();
            // Goes through the property setter, so ApplicationPreferenceChanged is raised here,
            // though a new instance has no subscribers yet.
            this.PreferredDesignerColors = new PreferredDesignerColors();
            this.SurfaceMarkingPreferences = new SurfaceMarkingPreferences();
        }

        #endregion Constructors 

        #region Properties (8) 

        /// <summary>
        /// Gets or sets the text editor font combo size.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public Size TextEditorFontComboSize
        {
            get { return textEditorFontComboSize; }
            set { textEditorFontComboSize = value; }
        }
        /// <summary>
        /// Gets or sets the dock layout settings.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public string DockLayoutSettings
        {
            get { return dockLayoutSettings; }
            set 
            {
                // Only a real change raises the event, so assigning the same string again notifies
                // nobody.
                if (dockLayoutSettings != value)
                {
                    dockLayoutSettings = value;
                    RaiseApplicationPreferenceChanged("DockLayoutSettings", dockLayoutSettings);
                }
            }
        }

        /// <summary>
        /// Gets or sets the qat items.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public Collection<RibbonQatItem> QatItems
        {
            get { return qatItems; }
            set 
            {
                // This compares references, so changing items inside the same collection raises no
                // event.
                if (qatItems != value)
                {
                    qatItems = value;
                    RaiseApplicationPreferenceChanged("QatItems", qatItems);
                }

            
            }
        }

        /// <summary>
        /// Gets or sets the grid style.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public GridStyle GridStyle
        {
            get { return gridStyle; }
            set 
            {
                if (gridStyle != value)
                {
                    gridStyle = value;
                    RaiseApplicationPreferenceChanged("GridStyle", gridStyle);
                }

            }
        }

        /// <summary>
        /// Gets or sets the snapping info
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public SnappingInfo SnappingInfo
        {
            get { return snappingInfo; }
            // No change event is raised for snapping, unlike GridStyle or DockLayoutSettings.
            set { snappingInfo = value; }
        }
        /// <summary>
        /// Gets or sets the preferred designer colors.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public PreferredDesignerColors PreferredDesignerColors
        {
            get { return preferredDesignerColors; }
            set 
            { 
                // Raises the event on every assignment, even when the same instance is assigned
                // again.
                preferredDesignerColors = value;
                RaiseApplicationPreferenceChanged("PreferredDesignerColors", preferredDesignerColors);
            }
        }
        /// <summary>
        /// Gets or sets the surface marking preferences.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public SurfaceMarkingPreferences SurfaceMarkingPreferences
        {
            get { return surfaceMarkingPreferences; }
            // No change event is raised when this is replaced.
            set { surfaceMarkingPreferences = value; }
        }

        /// <summary>
        /// Gets the recently used font names.
        /// </summary>
        [ApplicationPreferences(PreferenceType.ApplicationPreferences)]
        public Collection<string> RecentlyUsedFontNames
        {
            get { return fontList; }
        }

        #endregion Properties 

        #region Events (1) 

        /// <summary>
        /// Notifies the subscribers as soon as any ApplicationPreferences 
        /// value of the PreferenceType.Application type is changed.
        /// </summary>
        public event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged
        {
            add { applicationPreferenceChanged.AddHandler(value); }
            remove { applicationPreferenceChanged.RemoveHandler(value); }
        }

        #endregion Events 

        #region Methods (6) 

        // Public Methods (4) 

        /// <summary>
        /// Loads the preferences from Xml.
        /// </summary>
        /// <param name="xmlCode">The XML code to deserialize the project type preferences.</param>
        /// <param name="preferenceType">Type of the preference.</param>
        public void LoadFromXml(string xmlCode, PreferenceType preferenceType)
        {
            StringReader stringReader = null;
            TwoDProjectTypePreference twoDProjectTypePreference = null;
            // SaveToXml returns only the inner XML of the root, so the Preferences root element is
            // wrapped back on here before deserializing.
            stringReader = new StringReader("<Preferences>" + xmlCode + "</Preferences>");

            twoDProjectTypePreference =
                new Ixtador.Framework.Serialize.FastXmlSerializer(GetType()).Deserialize(stringReader) as
                TwoDProjectTypePreference;
            // Only Application preferences are applied; any other PreferenceType deserializes the
            // XML but leaves this instance unchanged.
            switch (preferenceType)
            {
                case PreferenceType.ApplicationPreferences:
                    ApplyApplicationPreferences(twoDProjectTypePreference);
                    break;
            }
        }

        /// <summary>
        /// Gets the name of the project type. 
        /// This is the name of the project in 3D.XL file "2D", "3D" etc.
        /// </summary>
        public string ProjectTypeName
        {
            get { return "2D"; }
        }

        /// <summary>
        /// Serializes this instance to Xml.
        /// </summary>
        /// <returns>Returns the object serialized into XML code.</returns>
        public string SaveToXml(PreferenceType preferenceType)
        {
            StringWriter stringWriter = null;
            Ixtador.Framework.Serialize.PropertySerializationCallback callback = null;

            // Filter for which properties get serialized. A property with no
            // ApplicationPreferencesAttribute is always written. A property with the attribute is
            // written only when one of its attributes matches the requested preferenceType. For
            // example, a property tagged Application is written when Application is requested and
            // skipped for any other type.
            callback = delegate(PropertyInfo propInfo)
                           {
                               bool isCompliant = false;
                               object[] propertyAttributes = propInfo.GetCustomAttributes(false);
                               for (int i = 0; i < propertyAttributes.Length; i++)
                               {
                                   object attr = propertyAttributes[i];
                                   // Compares the exact type, so a subclass of
                                   // ApplicationPreferencesAttribute is not recognised here.
                                   if (attr.GetType() == typeof (ApplicationPreferencesAttribute))
                                   {
                                       isCompliant = true;
                                       if (((ApplicationPreferencesAttribute) attr).PreferenceType ==
                                           preferenceType)
                                       {
                                           return true;
                                       }
                                   }
                               }


                               if (isCompliant)
                               {
                                   return false;
                               }

                               return true;
                           };
        

            // Clears the layout and QAT items before serializing so the next load starts from the
            // default layout. The fields are set directly, so no change event is raised.
            if (ApplicationPreference.Instance.ResetLayoutOnNextSave)
            {
                dockLayoutSettings = string.Empty;
                qatItems = new Collection<RibbonQatItem>();
            }

            stringWriter = new StringWriter(CultureInfo.InvariantCulture);
            Ixtador.Framework.Serialize.FastXmlSerializer.Serialize(stringWriter, this, callback);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(stringWriter.ToString());
            // Strips the root element so the caller gets only the child elements; LoadFromXml adds
            // the root back.
            return doc.DocumentElement.InnerXml;
        }

        public void SetRecentlyUsedFontNames(Collection<string> recentUsedFontNames)
        {
            // Keeps the caller's collection instance rather than copying it, so later edits by the
            // caller show up here.
            fontList = recentUsedFontNames;
        }
        /// <summary>
        /// Ensures that the prefrences are configured appropriately for the application
        /// </summary>
        public void ValidatePreferences()
        {
           
        }

        // Private Methods (2) 

        /// <summary>
        /// Raises the ApplicationPreferenceChanged event.
        /// </summary>
        private void RaiseApplicationPreferenceChanged(string preferenceName, object preferenceValue)
        {
            applicationPreferenceChanged.Invoke(this, new ApplicationPreferenceChangedEventArgs(preferenceName, preferenceValue));
        }

        /// <summary>
        /// Applies the application preferences which are all loaded from a single xml source.
        /// </summary>
        private void ApplyApplicationPreferences(TwoDProjectTypePreference preferences)
        {
            // Fields are assigned directly, so no change events are raised for layout, grid or
            // fonts.
            dockLayoutSettings = preferences.DockLayoutSettings;
            gridStyle = preferences.GridStyle;

            // This reference is replaced a few lines below by a cloned copy.
            qatItems = preferences.qatItems;
            fontList = preferences.RecentlyUsedFontNames;
            textEditorFontComboSize = preferences.textEditorFontComboSize;
            // Throws if the loaded XML left SnappingInfo null.
            snappingInfo = preferences.snappingInfo.Clone();
            // Each QAT item is cloned so this instance shares no items with the deserialized copy;
            // a null list stays null.
            this.qatItems = preferences.QatItems == null
                                                ? null
                                                :
                                                    preferences.QatItems.Select(
                                                        item => item.Clone()).ToCollection();

            // Uses the property setters, so loading always raises PreferredDesignerColors changed.
            PreferredDesignerColors = preferences.PreferredDesignerColors;
            SurfaceMarkingPreferences = preferences.SurfaceMarkingPreferences;
        }

        #endregion Methods 
    }
}
