/*
 * Serves as the tiling entry of the application preferences and groups three child view models
 * built from the same application service: LZK, KZK and TilingPostProcessViewModel. The editor is
 * also the view model for a TilingPreferenceView created through Template, and it exposes the
 * three children as properties. CommitValues first replaces the preference's tiling grid with a
 * new grid object of the type read from InitilaDataVM.GridType. It then has each child commit in
 * turn.
 */
using System;
using System.Windows;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace A {
    internal class TilingPreferenceEditor :
        PropertyStoreViewModelBase, IProjectTypePreferenceEditor {
        private TilingPostProcessViewModel postProcessVM;
        private IApplicationService applicationService;
        private LZK initialDataVM;
        private KZK cellFriendlyNameVM;

        public TilingPreferenceEditor(
            IApplicationService applicationService) {
            this.applicationService = applicationService;
            // The children are created in this order, and KZK also receives this editor.
            // TilingPostProcessViewModel loads its values from the preferences inside its own
            // constructor.
            InitilaDataVM = new LZK(applicationService);
            CellFriendlyNameVM = new KZK(applicationService, this);
            PostProcessVM = new TilingPostProcessViewModel(applicationService);
        }

        public TilingPostProcessViewModel PostProcessVM {
            get {
                try {
                    return postProcessVM;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set {
                try {
                    postProcessVM = value;
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public KZK CellFriendlyNameVM {
            get {
                try {
                    return cellFriendlyNameVM;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set {
                try {
                    cellFriendlyNameVM = value;
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public LZK InitilaDataVM {
            get {
                try {
                    return initialDataVM;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set {
                try {
                    initialDataVM = value;
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read from InitilaDataVM on every access instead of being stored in the editor.
        /// </summary>
        internal TilingGridType InitilalTilingGridType {
            get {
                try {
                    return InitilaDataVM.GridType;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        public string CategoryName {
            get {
                try {
                    return LocalizingResources.ApplicationPreferences_Automation;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Maps the grid type to a newly built grid: Linear, Rectangular and Mosaic each get a new
        /// grid of their kind, and any other value leaves the existing TilingGrid in place. The new
        /// grid replaces the old one before the children commit, even if the type did not change.
        /// The child commits then run in the fixed order InitilaDataVM, CellFriendlyNameVM,
        /// PostProcessVM.
        /// </summary>
        public void CommitValues() {
            try {
                if (InitilalTilingGridType == TilingGridType.Linear) {
                    applicationService.ApplicationPreference.TilingPreferences.TilingGrid = new LinearCellTilingGrid();
                } else if (InitilalTilingGridType == TilingGridType.Rectangular) {
                    applicationService.ApplicationPreference.TilingPreferences.TilingGrid = new RectangularCellTilingGrid();
                } else if (InitilalTilingGridType == TilingGridType.Mosaic) {
                    applicationService.ApplicationPreference.TilingPreferences.TilingGrid = new MosaicCellTilingGrid();
                }

                InitilaDataVM.AF();
                CellFriendlyNameVM.GF();
                PostProcessVM.CommitValues();
            } catch (Exception ex) {
                CBL.A(ex, this);
                throw;
            }
        }

        public string ItemName {
            get {
                try {
                    return LocalizingResources.ApplicationPreferences_Tiling;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Always returns true; nothing is checked here, so the path error texts in PostProcessVM
        /// do not stop a commit.
        /// </summary>
        public bool ValidateValues() {
            try {
                return true;
            } catch (Exception ex) {
                CBL.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Builds a new DataTemplate on each read whose visual tree is a single
        /// TilingPreferenceView; ViewModel below returns the editor itself, not a separate object.
        /// </summary>
        public DataTemplate Template {
            get {
                FrameworkElementFactory frameworkElementFactory = null;
                try {
                    var dataTemplate = new DataTemplate();
                    frameworkElementFactory = new FrameworkElementFactory(typeof(TilingPreferenceView));
                    dataTemplate.VisualTree = frameworkElementFactory;
                    return dataTemplate;
                } catch (Exception ex) {
                    CBL.D(ex, this, frameworkElementFactory);
                    throw;
                }
            }
        }

        public object ViewModel {
            get {
                try {
                    return this;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
    }
}
