/*
 * Keeps an editable copy of the script editor's font name and size in the property store, loaded
 * from the shared application preferences when built and written back by CommitValues. For the
 * view's choices it offers the installed font families that have a regular style and a fixed list
 * of sizes. The size that is loaded and committed is SelectedFontSize.
 */
using System.Collections.Generic;
using System.Linq;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using System.Drawing.Text;
using System.Drawing;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    class ScriptEditorPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {

        public ScriptEditorPreferenceViewModel( IApplicationService applicationServices )
        {
            this.ApplicationServices = applicationServices;
            // Set to 10 first; Initialize replaces it straight away with the stored preference
            // size.
            this.SelectedFontSize = 10;
            this.Initialize( );
        }

        public IApplicationService ApplicationServices
        {
            get;
            private set;
        }

        public string ScriptEditorFont
        {
            get 
            {
                return base.GetFromStore( ( ) => this.ScriptEditorFont );
            }
            set
            {
                base.SetToStore( ( ) => this.ScriptEditorFont, value );
            }
        }

        public float ScriptEditorFontSize
        {
            get 
            {
                return base.GetFromStore( ( ) => this.ScriptEditorFontSize );
            }
            set 
            {
                base.SetToStore( ( ) => this.ScriptEditorFontSize, value );
            }
        }
        /// <summary>
        /// Each read creates a new InstalledFontCollection and returns a deferred query over it,
        /// keeping only families that support the regular style and yielding their names.
        /// </summary>
        public IEnumerable<string> SystemFonts
        {
            get 
            {
                var fonts = new InstalledFontCollection();
                return fonts.Families
                    .Where( ( f ) => f.IsStyleAvailable( System.Drawing.FontStyle.Regular ) )
                     .Select( ( f ) => f.Name );
            }
        }
        /// <summary>
        /// A new list of 13 sizes is built on each read; a stored size outside it, such as 13, is
        /// not among the offered items.
        /// </summary>
        public IEnumerable<float> FontSizes
        {
            get 
            {
                var items = new List<float>() { 8f, 9f, 10f, 11f, 12f, 14f, 16f, 18f, 20f, 22f, 24f, 26f, 28f };
                return items;
            }
        }

        public float SelectedFontSize
        {
            get
            {
                return base.GetFromStore( ( ) => this.SelectedFontSize );
            }
            set
            {
                bool result = base.SetToStore( ( ) => this.SelectedFontSize, value );
            }
        }
        /// <summary>
        /// Needs ApplicationServices set first, since it reads the size and font from its
        /// preference object.
        /// </summary>
        void Initialize()
        {
            this.SelectedFontSize = ApplicationServices.ApplicationPreference.ScriptEditorFontSize;
            this.ScriptEditorFont = ApplicationServices.ApplicationPreference.ScriptEditorFont;
        }

        #region IProjectTypePreferenceEditor Members

        public string CategoryName
        {
            get 
            {
                return LocalizingResources.ApplicationPreferences_Editors;
            }
        }

        public string ItemName
        {
            get 
            {
                return LocalizingResources.ApplicationPreferences_ScriptEditor;
            }
        }

        /// <summary>
        /// Each read builds a new DataTemplate whose visual tree is a single
        /// ScriptEditorPreferenceView.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get 
            {
                var template = new DataTemplate();
                var visualTreeFactory = new FrameworkElementFactory( typeof( ScanMasterDesigner.ApplicationPreferenceControls.View.ScriptEditorPreferenceView ) );
                template.VisualTree = visualTreeFactory;
                return template;
            }
        }

        public object ViewModel
        {
            get 
            {
                return this;
            }
        }

        /// <summary>
        /// Writes SelectedFontSize, the value the size list edits, back as the editor font size
        /// alongside the chosen font name.
        /// </summary>
        public void CommitValues()
        {
            this.ApplicationServices.ApplicationPreference.ScriptEditorFont = this.ScriptEditorFont;
            this.ApplicationServices.ApplicationPreference.ScriptEditorFontSize = this.SelectedFontSize;
        }

        /// <summary>
        /// Always succeeds; no font or size check is made before commit.
        /// </summary>
        public bool ValidateValues()
        {
         	return true;
        }

        #endregion
    }
}
