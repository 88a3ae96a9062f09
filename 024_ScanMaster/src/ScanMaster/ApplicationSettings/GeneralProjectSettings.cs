using Ixtador.Framework;
using ScanMaster.Scan3D.Util;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ScanMaster.ApplicationSettings
{
    /// <summary>
    /// The property viewer model for a units item in a file.
    /// </summary>
    internal class UnitsPropertyViewerModel : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
    {
        private bool m_suppressUnitAssignment;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsPropertyViewerModel" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <param name="editorElementName">Name of the editor element.</param>
        /// <param name="unit">The unit.</param>
        public UnitsPropertyViewerModel(object editor, string editorElementName, Unit unit)
        {
            this.Editor = editor;
            this.ElementName = editorElementName;
            this.CreateAllowedUnits();
            // While this flag is set, the derived SelectedUnit setter skips the apply-to-all
            // prompt. That setter also runs here, inside the base constructor, before the derived
            // fields and editor collections exist.
            m_suppressUnitAssignment = true;
            this.UpdateSelectedUnit(unit);
            // Cleared only after the initial unit is in place, so later user selections do show
            // the prompt.
            m_suppressUnitAssignment = false;
        }

        /// <summary>
        /// Gets a value indicating whether [suppress unit assignment].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [suppress unit assignment]; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressUnitAssignment
        {
            get
            {
                return m_suppressUnitAssignment;
            }
        }

        /// <summary>
        /// Gets or sets the name of the element.
        /// </summary>
        /// <value>
        /// The name of the element.
        /// </value>
        public string ElementName
        {
            get
            {
                return this.GetFromStore(() => this.ElementName);
            }

            set
            {
                this.SetToStore(() => this.ElementName, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected unit.
        /// </summary>
        /// <value>
        /// The selected unit.
        /// </value>
        virtual public KeyValuePair<Unit, string> SelectedUnit
        {
            get
            {
                return this.GetFromStore(() => this.SelectedUnit);
            }

            set
            {
                this.SetToStore(() => this.SelectedUnit, value);
            }
        }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        /// <value>
        /// The editor.
        /// </value>
        public object Editor { get; set; }

        /// <summary>
        /// Gets or sets the allowed units.
        /// </summary>
        /// <value>
        /// The allowed units.
        /// </value>
        public ObservableCollection<KeyValuePair<Unit, string>> AllowedUnits
        {
            get
            {
                return this.GetFromStore(() => this.AllowedUnits);
            }

            set
            {
                this.SetToStore(() => this.AllowedUnits, value);
            }
        }

        /// <summary>
        /// Updates the selected unit.
        /// </summary>
        /// <param name="unit">The unit.</param>
        public void UpdateSelectedUnit(Unit unit)
        {
            // Matching is by UnitType only. When no allowed entry matches, FirstOrDefault yields a
            // default pair whose Key and text are null. A null unit throws here.
            this.SelectedUnit = AllowedUnits.Where(u => u.Key.UnitType == unit.UnitType)
                                            .FirstOrDefault();
        }

        /// <summary>
        /// Creates the allowed units.
        /// </summary>
        private void CreateAllowedUnits()
        {
            // Only inches and millimetres are offered. Any other UnitType passed to
            // UpdateSelectedUnit leaves the selection as the empty default pair.
            this.AllowedUnits
                = new ObservableCollection<KeyValuePair<Unit, string>>
                {
                    new KeyValuePair<Unit, string>
                    (
                        Unit.Inches, Properties.Resources.DynamicUIData_General_Inches
                    ),
                    new KeyValuePair<Unit, string>
                    (
                        Unit.Millimeters, Properties.Resources.DynamicUIData_General_Millimeters
                    ),
                };
        }
    }

    /// <summary>
    /// The property viewer model for the general project settings.
    /// </summary>
    sealed internal class GeneralProjectSettingsPropertyViewerModel : UnitsPropertyViewerModel
    {
        private readonly ApplicationSettings m_applicationSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralProjectSettingsPropertyViewerModel" /> class.
        /// </summary>
        /// <param name="writer">The application settings writer.</param>
        /// <param name="viewModel">The project view model.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="editorElementName">Name of the editor element.</param>
        /// <param name="unit">The unit.</param>
        public GeneralProjectSettingsPropertyViewerModel
        (
            ApplicationSettings writer,
            GeneralProjectSettings viewModel,
            object editor, string editorElementName, Unit unit
        )
        : base(editor, editorElementName, unit)
        {
            // Any SelectedUnit change raised by the base constructor has already run before this
            // point, while this field was still null.
            m_applicationSettings = writer;
            TwoDEditors = new ObservableCollection<UnitsPropertyViewerModel>();
            ThreeDEditors = new ObservableCollection<UnitsPropertyViewerModel>();

            // One plain UnitsPropertyViewerModel per image, seeded from its shape document's
            // units. Each one is constructed with suppression, so no prompt appears.
            foreach (ProjectBitmap bitmap in viewModel.ScanImageVMCollection)
            {
                TwoDEditors.Add(new UnitsPropertyViewerModel
                (
                    bitmap, bitmap.Name, bitmap.ScanImage.ShapeDocument.Units
                ));
            }

            // A 3D model's unit is converted to a 2D Unit so that its UnitType can match the
            // AllowedUnits entries.
            foreach (Project3DModelViewModel model3D in viewModel.Model3DVMCollection)
            {
                ThreeDEditors.Add(new UnitsPropertyViewerModel(model3D, model3D.Name,
                                                               UnitHelper3D.Get2DUnit(model3D.Model3D.Unit)));
            }
        }

        /// <summary>
        /// Gets the 2D editors.
        /// </summary>
        /// <value>
        /// The 2D editors.
        /// </value>
        public ObservableCollection<UnitsPropertyViewerModel> TwoDEditors
        {
            get
            {
                return this.GetFromStore(() => this.TwoDEditors);
            }

            set
            {
                this.SetToStore(() => this.TwoDEditors, value);
            }
        }

        /// <summary>
        /// Gets the 3D editors.
        /// </summary>
        /// <value>
        /// The 3D editors.
        /// </value>
        public ObservableCollection<UnitsPropertyViewerModel> ThreeDEditors
        {
            get
            {
                return this.GetFromStore(() => this.ThreeDEditors);
            }

            set
            {
                this.SetToStore(() => this.ThreeDEditors, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected unit.
        /// </summary>
        /// <value>
        /// The selected unit.
        /// </value>
        public override KeyValuePair<Unit, string> SelectedUnit
        {
            get
            {
                return this.GetFromStore(() => this.SelectedUnit);
            }

            set
            {
                // The prompt and the save happen only when SetToStore returns true. Assigning the
                // value that is already selected does nothing.
                if (this.SetToStore(() => this.SelectedUnit, value))
                {
                    if (!this.SuppressUnitAssignment)
                    {
                        // Right-to-left UI cultures get right-aligned, RTL-reading message boxes.
                        // Otherwise no options are applied.
                        var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;

                        // Button2 (Cancel) is the default, so pressing Enter does not change every
                        // image and model.
                        if (System.Windows.Forms.MessageBox.Show(Properties.Resources.GeneralProjectSettings_ApplySameUnit,
                                                    ApplicationInformation.ApplicationName,
                                                    System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                    System.Windows.Forms.MessageBoxIcon.Question,
                                                    System.Windows.Forms.MessageBoxDefaultButton.Button2,
                                                    options) == System.Windows.Forms.DialogResult.OK)
                        {
                            foreach (UnitsPropertyViewerModel model2d in this.TwoDEditors)
                            {
                                // The child editors are base-class instances, so this calls the
                                // non-overridden setter. No nested prompt, no recursion and no
                                // settings save follow from it.
                                model2d.UpdateSelectedUnit(value.Key);
                            }

                            foreach (UnitsPropertyViewerModel model3d in this.ThreeDEditors)
                            {
                                model3d.UpdateSelectedUnit(value.Key);
                            }
                        }
                    }

                    // This is null while the base constructor sets the initial unit, so nothing is
                    // saved during construction. A null writer also disables saving altogether.
                    if (m_applicationSettings != null)
                    {
                        // The save happens whether the prompt was accepted, cancelled or
                        // suppressed. The last chosen unit is remembered even when it is not
                        // applied to the project items.
                        m_applicationSettings.SaveSetting(MyApplication.Settings.GeneralProjectSettings_LastSelectedUnitKey, value.Key);
                    }
                }
            }
        }
    }
}
