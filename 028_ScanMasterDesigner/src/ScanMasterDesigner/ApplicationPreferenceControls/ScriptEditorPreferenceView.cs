/*
 * Backs the script editor preference page, which lets the user pick a font and size. The
 * constructor first puts a default size in the property store, then overwrites the store with the
 * application's saved font and size. The view binds to the picker lists and the selected values.
 * Values stay only in the store until CommitValues copies them back to
 * ApplicationServices.ApplicationPreference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.Linq.Expressions;
using System.Drawing.Text;

namespace ScanMasterDesigner.ApplicationPreferenceControls
{
    class ScriptEditorPreferenceView : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        public ScriptEditorPreferenceView(IApplicationService applicationService)
        {
            ApplicationServices = applicationService;

            // Seeds the store with 8, which is one of the FontSizes entries, so the size has a
            // value before loading. The load below replaces it with the saved size.
            SelectedFontSize = 8.0F;

            // Must run after ApplicationServices is assigned, because the load reads its
            // preferences through that service.
            LoadAppPreferenceFromStore();
        }
        #region properties
        public IApplicationService ApplicationServices
        {
            get { return _applicationService; }
            // The setter is private, so only the constructor assigns the service.
            private set { _applicationService = value; }
        }

        public string ScriptEditorFont
        {
            get
            {
                return GetFromStore(() => ScriptEditorFont);
            }
            set
            {
                SetToStore(() => ScriptEditorFont, value);
            }
        }

        public float ScriptEditorFontSize
        {
            get
            {
                return GetFromStore(() => ScriptEditorFontSize);
            }
            set
            {
                SetToStore(() => ScriptEditorFontSize, value);
            }
        }

        public IEnumerable<string> SystemFonts
        {
            get
            {
                System.Drawing.Text.InstalledFontCollection collect = new System.Drawing.Text.InstalledFontCollection();
                // Each read builds a new installed-font collection. It keeps only families that
                // have a Regular style and yields their names. The query is lazy, so the filtering
                // runs when the bound control enumerates it.
                return collect.Families.Where(l => l.IsStyleAvailable(System.Drawing.FontStyle.Regular)).Select(l => l.Name);
            }
        }

        public IEnumerable<float> FontSizes
        {
            get
            {
                // Each read returns a new fixed list of sizes.
                return new List<float> { 6.0F, 7.0F, 8.0F, 9.0F, 10.0F, 11.0F, 12.0F, 14.0F, 16.0F, 18.0F, 20.0F, 22.0F, 24.0F };
            }
        }

        /// <summary>
        /// The size the page loads and commits is this property, not ScriptEditorFontSize.
        /// </summary>
        public float SelectedFontSize
        {
            get
            {
                return GetFromStore(() => SelectedFontSize);
            }
            set
            {
                SetToStore(() => SelectedFontSize, value);
            }
        }
        #endregion
        #region fields

        private IApplicationService _applicationService;
        #endregion
        #region methods

        /// <summary>
        /// Load the script editor setting properties
        /// </summary>
        private void LoadAppPreferenceFromStore()
        {
            // Goes through the property setters, so the loaded values land in the same store the
            // view is bound to.
            SelectedFontSize = ApplicationServices.ApplicationPreference.ScriptEditorFontSize;
            ScriptEditorFont = ApplicationServices.ApplicationPreference.ScriptEditorFont;
        }

        #endregion
        #region IProjectTypePreferenceEditor Members

        /// <summary>
        /// Show the name of the category of this preference page
        /// </summary>
        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Editors;
            }
        }

        /// <summary>
        /// Show the name of this preference page
        /// </summary>
        public string ItemName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_ScriptEditor;
            }
        }

        /// <summary>
        /// Holds the UI layout of this preference page
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get
            {
                FrameworkElementFactory dataTemplateFactory = null;
                DataTemplate dataTemplate = new DataTemplate();
                // Builds a new template on every access. The template's visual tree is one
                // View.ScriptEditorPreferenceView control, which is a different type from this
                // class.
                dataTemplateFactory = new FrameworkElementFactory(typeof(ApplicationPreferenceControls.View.ScriptEditorPreferenceView));
                dataTemplate.VisualTree = dataTemplateFactory;
                return dataTemplate;
            }
        }

        /// <summary>
        /// The viewmodel of this template
        /// </summary>
        public object ViewModel
        {
            get
            {
                // The page is its own view model, so the template's bindings resolve against these
                // properties.
                return this;
            }
        }

        /// <summary>
        /// Store the property value to the application
        /// </summary>
        public void CommitValues()
        { 
            // Copies the font name from the store to the application preferences.
            ApplicationServices.ApplicationPreference.ScriptEditorFont = ScriptEditorFont;

            // The committed size comes from SelectedFontSize.
            ApplicationServices.ApplicationPreference.ScriptEditorFontSize = SelectedFontSize;
        }

        /// <summary>
        /// Validate the property value
        /// </summary>
        public bool ValidateValues()
        {
            // Always passes, so any font name and size reach CommitValues.
            return true;
        }
        #endregion
    }
}
