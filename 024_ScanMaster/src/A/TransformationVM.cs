/*
 * Mirrors the transformation fields of a project settings object (offsets, rotation, axis
 * inversion and the enable flag) into a bindable property store, along with offset limits and
 * unit-dependent labels. The constructor subscribes to the owner's change event and then loads the
 * values. Unit changes convert the stored lengths. Axis factor changes recompute the offset limits
 * from a fixed amount divided by the factor. The minimum limit is always kept as the negated
 * maximum.
 */
using System;
using System.Linq.Expressions;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
namespace A
{
    /// <summary>
    /// View model for the transformation settings panel; it edits a copy of the values in its
    /// property store and writes them back to the project settings only when SaveSettings is called.
    /// </summary>
    internal class TransformationVM : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
    {
        /// <summary>
        /// Raises ProjectSettingChanged, which the constructor subscribes to so that unit and
        /// factor changes made elsewhere reach this view model.
        /// </summary>
        private IProjectSettingsOwner _manageProjects;

        /// <summary>
        /// Read once by LoadSettings and written back by SaveSettings, with no other access in
        /// between.
        /// </summary>
        private ScanMaster.Data.Project.ProjectSettings _projectSettings;

        private Ixtador.Forms.Wpf.Controls.ErrorContainer _errorContainer;

        #region Constructor
        public TransformationVM(ScanMaster.Data.Project.ProjectSettings settings, IProjectSettingsOwner manageProjects)
        {
            _projectSettings = settings;
            ErrorContainer = new Ixtador.Forms.Wpf.Controls.ErrorContainer();
            _manageProjects = manageProjects;
            _manageProjects.ProjectSettingChanged += new System.EventHandler<ProjectSettingChangedEventArgs>(OnProjectPropertyChanged);
            // Runs after _projectSettings is assigned because every loaded value comes from it.
            LoadSettings();
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Evaluated on every read and raises no change notification, so a binding sees a new
        /// permission only when it reads the property again.
        /// </summary>
        public bool IsEditable => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed((ScanMasterDesigner.Framework.UsersAndGroups.Feature)ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.Transformation);

        public bool TransformEnabled
        {
            get => GetFromStore<bool>(() => TransformEnabled);
            set

            {
                var flag = SetToStore<bool>(() => TransformEnabled, value);
                // Disabling overwrites all offsets, the rotation and both invert flags with fixed
                // values, so enabling again does not bring back the earlier numbers.
                if (!value)
                {
                    OffsetX = ROK.esw(49871);
                    OffsetY = ROK.esw(49875);
                    OffsetZ = ROK.esw(49879);
                    RotationAngle = ROK.esw(49883);
                    RotationReferenceX = ROK.esw(49887);
                    RotationReferenceY = ROK.esw(49891);
                    InvertX = (ROK.A(49895) != 0);
                    InvertY = (ROK.A(49899) != 0);
                }
            }
        }

        public float OffsetX
        {
            get => GetFromStore<float>(() => OffsetX);
            set => SetToStore<float>(() => OffsetX, value);
        }

        public float OffsetY
        {
            get => GetFromStore<float>(() => OffsetY);
            set => SetToStore<float>(() => OffsetY, value);
        }

        public float OffsetZ
        {
            get => GetFromStore<float>(() => OffsetZ);
            set => SetToStore<float>(() => OffsetZ, value);
        }

        public float RotationAngle
        {
            get => GetFromStore<float>(() => RotationAngle);
            set => SetToStore<float>(() => RotationAngle, value);
        }

        public float RotationReferenceX
        {
            get => GetFromStore<float>(() => RotationReferenceX);
            set => SetToStore<float>(() => RotationReferenceX, value);
        }

        public float RotationReferenceY
        {
            get => GetFromStore<float>(() => RotationReferenceY);
            set => SetToStore<float>(() => RotationReferenceY, value);
        }

        public bool InvertX
        {
            get => GetFromStore<bool>(() => InvertX);
            set => SetToStore<bool>(() => InvertX, value);
        }

        public bool InvertY
        {
            get => GetFromStore<bool>(() => InvertY);
            set => SetToStore<bool>(() => InvertY, value);
        }

        /// <summary>
        /// The labels have no store entry and are rebuilt from the unit name on each read, which is
        /// why the ProjectUnit setter raises their notifications.
        /// </summary>
        public string LabelOffsetX => MJJ.Transformation_Xoffset.FormatCulture(GetUnitName());

        public string LabelOffsetY => MJJ.Transformation_Yoffset.FormatCulture(GetUnitName());

        public string LabelOffsetZ => MJJ.Transformation_Zoffset.FormatCulture(GetUnitName());

        public string LabelRotationReferenceX => MJJ.Transformation_Xreference.FormatCulture(GetUnitName());

        public string LabelRotationReferenceY => MJJ.Transformation_Yreference.FormatCulture(GetUnitName());

        /// <summary>
        /// The limits live in the store so they can be bound; LoadSettings and the change handler
        /// set them, and SaveSettings does not persist them.
        /// </summary>
        public float MinimumOffsetX
        {
            get => GetFromStore<float>(() => MinimumOffsetX);
            set => SetToStore<float>(() => MinimumOffsetX, value);
        }

        public float MaximumOffsetX
        {
            get => GetFromStore<float>(() => MaximumOffsetX);
            set => SetToStore<float>(() => MaximumOffsetX, value);
        }

        public float MinimumOffsetY
        {
            get => GetFromStore<float>(() => MinimumOffsetY);
            set => SetToStore<float>(() => MinimumOffsetY, value);
        }

        public float MaximumOffsetY
        {
            get => GetFromStore<float>(() => MaximumOffsetY);
            set => SetToStore<float>(() => MaximumOffsetY, value);
        }

        public Ixtador.Framework.Unit ProjectUnit
        {
            get => GetFromStore<Ixtador.Framework.Unit>(() => ProjectUnit);
            // All five labels embed the unit name, so each must be re-raised after the new unit is
            // stored or the UI keeps showing the old unit text.
            set
            {
                SetToStore<Ixtador.Framework.Unit>(() => ProjectUnit, value);
                RaisePropertyChanged<string>(() => LabelOffsetX);
                RaisePropertyChanged<string>(() => LabelOffsetY);
                RaisePropertyChanged<string>(() => LabelOffsetZ);
                RaisePropertyChanged<string>(() => LabelRotationReferenceX);
                RaisePropertyChanged<string>(() => LabelRotationReferenceY);
            }
        }

        /// <summary>
        /// Created once in the constructor; fai reads its HasError flag.
        /// </summary>
        public Ixtador.Forms.Wpf.Controls.ErrorContainer ErrorContainer
        {
            get => _errorContainer;
            private set => _errorContainer = value;
        }

        private void LoadSettings()
        {
            // Loaded first because the limit calculations below convert into ProjectUnit and would
            // otherwise use whatever unit the store held before.
            ProjectUnit = _projectSettings.DefaultUnit;
            // Set before the offsets, so the reset in the setter for a disabled transform is
            // overwritten at once by the saved values that follow.
            TransformEnabled = _projectSettings.TransformEnabled;
            OffsetX = _projectSettings.OffsetX;
            OffsetY = _projectSettings.OffsetY;
            OffsetZ = _projectSettings.OffsetZ;
            RotationAngle = _projectSettings.Angle;
            RotationReferenceX = _projectSettings.RotationReferenceX;
            RotationReferenceY = _projectSettings.RotationReferenceY;
            InvertX = _projectSettings.InvertX;
            InvertY = _projectSettings.InvertY;
            // The maximum is a fixed amount divided by the axis factor and converted from a fixed
            // unit into the project unit, so a factor of 2 halves the allowed range and a factor
            // of 0.5 doubles it.
            MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)ROK.A(49943)), ProjectUnit, ROK.esw(49947) / _projectSettings.XFactor);
            MinimumOffsetX = -MaximumOffsetX;
            MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)ROK.A(49951)), ProjectUnit, ROK.esw(49955) / _projectSettings.YFactor);
            MinimumOffsetY = -MaximumOffsetY;
        }

        #endregion

        #region Events

        /// <summary>
        /// Dispatches on the changed property name, handles three names and ignores all others;
        /// each branch returns so that at most one applies.
        /// </summary>
        private void OnProjectPropertyChanged(object sender, ProjectSettingChangedEventArgs e)
        {
            if (string.Compare(e.ChangedPropertyName, QOK.A(200566), (System.StringComparison)ROK.A(49959)) == 0)
            {
                // The unboxing cast throws InvalidCastException if the event carries any other
                // type for this name.
                Ixtador.Framework.Unit newUnit = (Ixtador.Framework.Unit)e.ChangedProperty;
                // Lengths are converted only while the transform is enabled; when it is disabled,
                // only ProjectUnit changes and the stored numbers stay as they were.
                if (TransformEnabled)
                {
                    // ProjectUnit still holds the old unit here and is the source of each
                    // conversion, so it must not be updated before these lines.
                    OffsetX = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, OffsetX);
                    OffsetY = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, OffsetY);
                    OffsetZ = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, OffsetZ);
                    RotationReferenceX = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, RotationReferenceX);
                    RotationReferenceY = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, RotationReferenceY);
                    MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, MaximumOffsetX);
                    MinimumOffsetX = -MaximumOffsetX;
                    MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, newUnit, MaximumOffsetY);
                    MinimumOffsetY = -MaximumOffsetY;
                }
                // Assigned only after the conversions above; the setter also refreshes the five
                // unit labels.
                ProjectUnit = (Ixtador.Framework.Unit)e.ChangedProperty;
                return;
            }
            if (string.Compare(e.ChangedPropertyName, QOK.A(200589), (System.StringComparison)ROK.A(49963)) == 0)
            {
                // The value must be a boxed float, because unboxing any other type throws.
                var xFactor = (float)e.ChangedProperty;
                // Recomputed from the fixed amount rather than by scaling the old limit, so the
                // result depends only on the new factor and the current unit.
                MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)ROK.A(49967)), ProjectUnit, ROK.esw(49971) / xFactor);
                MinimumOffsetX = -MaximumOffsetX;
                return;
            }
            if (string.Compare(e.ChangedPropertyName, QOK.A(200604), (System.StringComparison)ROK.A(49975)) == 0)
            {
                var yFactor = (float)e.ChangedProperty;
                MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit((Ixtador.Framework.UnitType)ROK.A(49979)), ProjectUnit, ROK.esw(49983) / yFactor);
                MinimumOffsetY = -MaximumOffsetY;
            }
        }

        /// <summary>
        /// Only one unit type gives the inches text; every other type, including any added later,
        /// gives the millimetres text.
        /// </summary>
        private string GetUnitName()
        {
            if ((int)ProjectUnit.UnitType != ROK.A(49987))
            {
                return MJJ.DynamicUIData_General_milimeters;
            }
            return MJJ.DynamicUIData_General_Inches;
        }

        /// <summary>
        /// Copies nine values back to the settings object; the unit and the offset limits are not
        /// written, and nothing reaches the settings object until this is called.
        /// </summary>
        public void SaveSettings()
        {
            _projectSettings.TransformEnabled = TransformEnabled;
            _projectSettings.OffsetX = OffsetX;
            _projectSettings.OffsetY = OffsetY;
            _projectSettings.OffsetZ = OffsetZ;
            _projectSettings.Angle = RotationAngle;
            _projectSettings.RotationReferenceX = RotationReferenceX;
            _projectSettings.RotationReferenceY = RotationReferenceY;
            _projectSettings.InvertX = InvertX;
            _projectSettings.InvertY = InvertY;
        }

        /// <summary>
        /// Maps HasError to 1 or 0 and compares it with a fixed number, so exactly one of the two
        /// error states returns true.
        /// </summary>
        public bool fai() => (ErrorContainer.HasError ? 1 : 0) == ROK.A(49995);
        #endregion
    }
}
