using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel {
    /// @class MarkingAreaPreferenceViewModel
    /// @brief This class implements the control that edits the marking area parameters
    internal class MarkingAreaPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor {
        private const int TwoPowerSixteen = 65536; ///< two to the power 16 used for conversion between field size and factor
        private IProjectTypePreferenceEditingService preferenceEditingService; ///< The service that communicates preference changes
        private Boolean isCreating; ///< true while the control is creating
        private Single topKx; ///< working area Kx factor for the Top Side of the card
        private Single topKy; ///< working area Ky factor for the Top Side of the card
        private Single bottomKx; ///< working area Kx factor for the Bottom Side of the card
        private Single bottomKy; ///< working area Ky factor for the Bottom Side of the card
        /// <summary>
        /// Initializes a new instance of the <see cref="MarkingAreaPreferenceViewModel"/> class.
        /// </summary>
        /// <param name="applicationServices">The application services.</param>
        /// <param name="preferenceEditingService">The interface object communicating the preference changes.</param>
        public MarkingAreaPreferenceViewModel(IApplicationService applicationServices, IProjectTypePreferenceEditingService preferenceEditingService) {
            ApplicationServices = applicationServices;
            // Execute and CanExecute apply the same device connection rule.
            GetFromDeviceCommand = new DelegateCommand(() => {
                SetFieldSize();
            }, () => {
                return CanGetFieldSize();
            });
            // The service must be assigned before LoadPreference runs, because the base size
            // setters called there notify this service.
            preferenceEditingService_Set(preferenceEditingService);
            this.preferenceEditingService.ApplicationPreferenceChanged += ApplicationPreferenceChanged;
            LoadPreference();
        }
        private void preferenceEditingService_Set(IProjectTypePreferenceEditingService service) {
            this.preferenceEditingService = service;
        }
        /// <summary>
        /// Gets or sets the service object that gives access to the application services.
        /// </summary>
        /// <value>One implementation of the <see cref="T:ScanMasterDesigner.Framework.IApplicationService" /></value>
        public IApplicationService ApplicationServices { get; set; }
        /// <summary>
        /// Gets or sets the width of the surface on which the laser can mark shapes.
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single BaseFieldWidth {
            get { return base.GetFromStore<Single>(() => this.BaseFieldWidth); }
            set
            {
                Boolean bl = base.SetToStore<Single>(
                    () => this.BaseFieldWidth, value);
                // Only a real change recomputes the top and bottom sizes and notifies the service,
                // so assigning the same value does nothing.
                if (bl)
                {
                    // The derived sizes are updated before the service is notified.
                    this.SetTopAndBottom();
                    this.preferenceEditingService.OnApplicationPreferenceChanged(
                        "MarkingArea.OpticalScanningSurfaceWidthMM",
                        Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeter), value));
                }
            }
        }
        /// <summary>
        /// Gets or sets the length of the surface on which the laser can mark shapes.
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single BaseFieldLength {
            get { return base.GetFromStore<Single>(() => this.BaseFieldLength); }
            set
            {
                Boolean bl = base.SetToStore<Single>(
                    () => this.BaseFieldLength, value);
                if (bl)
                {
                    this.SetTopAndBottom();
                    this.preferenceEditingService.OnApplicationPreferenceChanged(
                        "MarkingArea.OpticalScanningSurfaceLengthMM",
                        Unit.ConvertToUnits(this.ApplicationUnit, new Unit(UnitType.Millimeter), value));
                }
            }
        }
        /// <summary>
        /// Gets the Z value of the base plane.
        /// </summary>
        public Single BaseZValue { get { return 0; } }
        /// <summary>
        /// Gets a value indicating whether the property is editable
        /// </summary>
        /// <value><c>true</c> if the property is editable; otherwise, <c>false</c>.</value>
        public Boolean IsPropertyEditable {
            get
            {
                // This is evaluated on each read, and no change notification is raised for it.
                return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.MarkingArea);
            }
        }
        /// <summary>
        /// Gets the Z plus margin in the application unit
        /// </summary>
        public Single ZPlusMargin { get { return base.GetFromStore<Single>(() => this.ZPlusMargin); }
            private set { base.SetToStore<Single>(() => this.ZPlusMargin, value); } }
        /// <summary>
        /// Gets the Z minus margin in the application unit
        /// </summary>
        public Single ZMinusMargin { get { return base.GetFromStore<Single>(() => this.ZMinusMargin); }
            private set { base.SetToStore<Single>(() => this.ZMinusMargin, value); } }
        /// <summary>
        /// Gets the width of the surface on which the laser can mark shapes on the top side of the card
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single TopFieldWidth { get { return base.GetFromStore<Single>(() => this.TopFieldWidth); }
            private set { base.SetToStore<Single>(() => this.TopFieldWidth, value); } }
        /// <summary>
        /// Gets the length of the surface on which the laser can mark shapes on the top side of the card
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single TopFieldLength { get { return base.GetFromStore<Single>(() => this.TopFieldLength); }
            private set { base.SetToStore<Single>(() => this.TopFieldLength, value); } }
        /// <summary>
        /// Gets the width of the surface on which the laser can mark shapes on the bottom side of the card
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single BottomFieldWidth { get { return base.GetFromStore<Single>(() => this.BottomFieldWidth); }
            private set { base.SetToStore<Single>(() => this.BottomFieldWidth, value); } }
        /// <summary>
        /// Gets the length of the surface on which the laser can mark shapes on the bottom side of the card
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single BottomFieldLength { get { return base.GetFromStore<Single>(() => this.BottomFieldLength); }
            private set { base.SetToStore<Single>(() => this.BottomFieldLength, value); } }
        /// <summary>
        /// Gets or sets the unit used to display and enter the scan head values.
        /// </summary>
        /// <value>The application unit.</value>
        public Unit ApplicationUnit {
            get { return base.GetFromStore<Unit>(() => this.ApplicationUnit); }
            set
            {
                // The previous unit is read before the store is updated because the conversions
                // below start from it.
                Unit unit = this.ApplicationUnit;
                Boolean property_changed = base.SetToStore<Unit>(
                    () => this.ApplicationUnit, value);
                if (property_changed && !this.isCreating)
                {
                    // Each base size setter also recomputes the top and bottom sizes. Example: 100
                    // mm converted to inches becomes about 3.937.
                    this.BaseFieldWidth = Unit.ConvertToUnits(unit, this.ApplicationUnit, this.BaseFieldWidth);
                    this.BaseFieldLength = Unit.ConvertToUnits(unit, this.ApplicationUnit, this.BaseFieldLength);
                    this.ZPlusMargin = Unit.ConvertToUnits(unit, this.ApplicationUnit, this.ZPlusMargin);
                    this.ZMinusMargin = Unit.ConvertToUnits(unit, this.ApplicationUnit, this.ZMinusMargin);
                    // The limits are computed from the unit and have no stored value, so their
                    // change is raised here.
                    base.RaisePropertyChanged(() => this.MaximumWidth);
                    base.RaisePropertyChanged(() => this.MaximumLength);
                    base.RaisePropertyChanged(() => this.MaximumZValue);
                    base.RaisePropertyChanged(() => this.MinimumZValue);
                }
            }
        }
        /// <summary>
        /// Gets the maximum width of shapes we can mark
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single MaximumWidth { get { return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, 1000.0f); } }
        /// <summary>
        /// Gets the maximum length of shapes we can mark
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single MaximumLength { get { return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, 1000.0f); } }
        /// <summary>
        /// Gets the maximum of the ZValue we can use to mark shapes
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single MaximumZValue { get { return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, 100.0f); } }
        /// <summary>
        /// Gets the minimum of the ZValue we can use to mark shapes
        /// </summary>
        /// <value>The <see cref="T:System.Single" /></value>
        public Single MinimumZValue { get { return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.ApplicationUnit, -100.0f); } }
        /// <summary>
        /// Gets or sets the command used to get the real field size from the scan device.
        /// </summary>
        /// <value>The get from device command.</value>
        public DelegateCommand GetFromDeviceCommand { get; set; }
        /// <summary>
        /// Gets the unit text
        /// </summary>
        public String UnitText { get { return base.GetFromStore<String>(() => this.UnitText); }
            private set { base.SetToStore<String>(() => this.UnitText, value); } }
        public Boolean WarnWhenShapesOutsideMarkingField {
            get { return this.GetFromStore<Boolean>(() => this.WarnWhenShapesOutsideMarkingField); }
            set { this.SetToStore<Boolean>(() => this.WarnWhenShapesOutsideMarkingField, value); }
        }
        /// <summary>
        /// Loads the preferences in this control
        /// </summary>
        private void LoadPreference() {
            // The K factors are loaded before the base sizes so that the base size setters derive
            // the top and bottom sizes from the stored factors.
            this.topKx = this.ApplicationServices.ApplicationPreference.KXTopSurface;
            this.topKy = this.ApplicationServices.ApplicationPreference.KYTopSurface;
            this.bottomKx = this.ApplicationServices.ApplicationPreference.KXBottomSurface;
            this.bottomKy = this.ApplicationServices.ApplicationPreference.KYBottomSurface;
            // While isCreating is true, the unit setter does not convert the stored values,
            // because they are not loaded yet. The values below are then read directly into the
            // default unit.
            this.isCreating = true;
            this.ApplicationUnit = this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
            this.isCreating = false;
            // This is float division, so a zero factor in the preferences gives an infinite size,
            // not an exception.
            var x = 65536.0f / this.ApplicationServices.ApplicationPreference.XFactor;
            var y = 65536.0f / this.ApplicationServices.ApplicationPreference.YFactor;
            // we must convert the base_width and base length in the application unit
            var unit = new Unit(UnitType.Millimeter);
            this.BaseFieldWidth = Unit.ConvertToUnits(
                unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, x);
            this.BaseFieldLength = Unit.ConvertToUnits(
                unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, y);
            this.ZPlusMargin = Unit.ConvertToUnits(
                unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZPlusMarginMM);
            this.ZMinusMargin = Unit.ConvertToUnits(
                unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZMinusMarginMM);
            this.WarnWhenShapesOutsideMarkingField = this.ApplicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField;
            this.SetUnitText();
        }
        private void SetUnitText() {
            // Any unit other than millimetres is shown with the inches text.
            switch (this.ApplicationUnit.UnitType)
            {
                case UnitType.Millimeter:
                    {
                        this.UnitText = LocalizingResources.GeneralUnitType_mm;
                        break;
                    }
                default:
                    {
                        this.UnitText = LocalizingResources.GeneralType_inches;
                        break;
                    }
            }
        }
        private void SetTopAndBottom() {
            // The derived sizes are the base sizes scaled by the K factors of each surface.
            // Example: width 100 with topKx 1.04 gives 104.
            this.TopFieldWidth = this.BaseFieldWidth * this.topKx;
            this.TopFieldLength = this.BaseFieldLength * this.topKy;
            this.BottomFieldWidth = this.BaseFieldWidth * this.bottomKx;
            this.BottomFieldLength = this.BaseFieldLength * this.bottomKy;
        }
        /// <summary>
        /// The name is matched without regard to case. Setting ApplicationUnit converts all edited
        /// values, and the unit text is refreshed after that.
        /// </summary>
        private void ApplicationPreferenceChanged(Object sender, ApplicationPreferenceChangedEventArgs e) {
            if (String.Compare(e.ChangedPropertyName, "ApplicationDefaultUnit",
                StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                // swap our units with the same of the application preference
                this.ApplicationUnit = (Unit)e.ChangedProperty;
                this.SetUnitText();
            }
        }
        private Boolean CanGetFieldSize() {
            var selected_device = this.ApplicationServices.ScanningService.SelectedDevice;
            // A locked device counts as available, the same as a connected one.
            if ((selected_device != null) &&
                ((selected_device.ConnectionStatus == ConnectionStatus.Connected) ||
                selected_device.ConnectionStatus == ConnectionStatus.Locked))
            {
                return true;
            }
            return false;
        }
        private void SetFieldSize() {
            var selected_device = this.ApplicationServices.ScanningService.SelectedDevice;
            // The check is repeated so the method does nothing if no connected or locked device is
            // selected when it runs.
            if ((selected_device != null) &&
                ((selected_device.ConnectionStatus == ConnectionStatus.Connected) ||
                selected_device.ConnectionStatus == ConnectionStatus.Locked))
            {
                var config = this.ApplicationServices.ScanningService.GetDeviceConfigurationData(selected_device);
                // A zero or negative factor would give an infinite or negative size. In that case
                // nothing is changed and an error is shown.
                if ((config.XFactor > 0) && (config.YFactor > 0))
                {
                    // The field size in millimetres is 65536 divided by the factor. Example:
                    // XFactor 655.36 gives 100 mm.
                    var base_field_width = 65536.0f / config.XFactor;
                    var base_field_length = 65536.0f / config.YFactor;
                    var unit_from = new Unit(UnitType.Millimeter);
                    var unit_to = this.ApplicationUnit;
                    // The base sizes are stored before the Z data is checked. On a Z error they
                    // stay updated while the K factors keep their previous values.
                    this.BaseFieldWidth = Unit.ConvertToUnits(unit_from, new Unit(unit_to.UnitType), base_field_width);
                    this.BaseFieldLength = Unit.ConvertToUnits(unit_from, new Unit(unit_to.UnitType), base_field_length);
                    var input = true;
                    if (config.ZFactor > 0)
                    {
                        // The margins are the negated axis limits divided by the Z factor.
                        // Example: ZAxisMaxValue 2000 and ZFactor 100 give -20 mm.
                        var z_plus_margin_mm = (0 - config.ZAxisMaxValue) / config.ZFactor;
                        var z_minus_margin_mm = (0 - config.ZAxisMinValue) / config.ZFactor;
                        // The Z margins are stored even when the distances below are rejected.
                        this.ZPlusMargin = Unit.ConvertToUnits(unit_from, new Unit(unit_to.UnitType), z_plus_margin_mm);
                        this.ZMinusMargin = Unit.ConvertToUnits(unit_from, new Unit(unit_to.UnitType), z_minus_margin_mm);
                        var mirr_to_face = config.HeadParameters.YMirrorToRefSurfaceDistMM + config.HeadParameters.RefSurfaceToWorkSurfaceDistMM;
                        var head_to_face = mirr_to_face + config.HeadParameters.XToYMirrorDistMM;
                        // Both distances are divisors below. Zero or negative values keep the
                        // previous K factors and show the 3D data error.
                        if ((head_to_face > 0) && (mirr_to_face > 0))
                        {
                            // The X factors scale by the distance from the head to the work
                            // surface, and the Y factors by the distance from the Y mirror only.
                            // Example: head_to_face 500 and z_plus_margin_mm -20 give topKx (500 +
                            // 20) / 500 = 1.04.
                            this.topKx = (head_to_face - z_plus_margin_mm) / head_to_face;
                            this.bottomKx = (head_to_face - z_minus_margin_mm) / head_to_face;
                            this.topKy = (mirr_to_face - z_plus_margin_mm) / mirr_to_face;
                            this.bottomKy = (mirr_to_face - z_minus_margin_mm) / mirr_to_face;
                            // input stays true when the Z factor or the distances are unusable,
                            // and that shows the 3D data error.
                            input = false;
                        }
                    }
                    if (input)
                    {
                        DialogResult result = MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard_3Ddata);
                    }
                    else
                    {
                        // The base size setters above recomputed the top and bottom sizes with the
                        // old K factors, or skipped them when the sizes were unchanged, so they
                        // are recomputed here.
                        this.SetTopAndBottom();
                    }
                }
                else
                {
                    DialogResult result = MessageBoxUtil.ShowError(LocalizingResources.ErrMsg_MarkingAreaPreferenceVM_BtnGetFromCard);
                }
            }
        }
        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        public String CategoryName {
            get { return LocalizingResources.ApplicationPreferences_Project; }
        }
        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        /// <value>The name of the item.</value>
        public String ItemName {
            get { return LocalizingResources.ApplicationPreferences_MarkingArea; }
        }
        /// <summary>
        /// Gets the template that represents this type of content when displayed.
        /// </summary>
        /// <value>A <see cref="T:System.Windows.DataTemplate" /> that represents this content.</value>
        public System.Windows.DataTemplate Template {
            get {
                // A new template is built on every read, and its visual tree creates a
                // MarkingAreaPreferenceView.
                var data_template = new System.Windows.DataTemplate();
                var factory = new System.Windows.FrameworkElementFactory();
                factory.Type = typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.MarkingAreaPreferenceView);
                data_template.VisualTree = factory;
                return data_template;
            }
        }
        /// <summary>
        /// Gets the view model object used to set as data content when applicable.
        /// </summary>
        /// <value>The Data content to set on the <see cref="T:System.Windows.FrameworkElement" />.</value>
        /// <remarks>We return always the same view model instance.</remarks>
        public Object ViewModel {
            get {
                // The view model serves as its own data content.
                return this;
            }
        }
        /// <summary>
        /// Commits the edited values to the application preferences.
        /// </summary>
        public void CommitValues() {
            var target_unit = new Unit(UnitType.Millimeter);
            // This inverts the load conversion: the width goes back to millimetres and the factor
            // is 65536 divided by it. Example: 100 mm gives 655.36. A zero width gives an infinite
            // factor.
            this.ApplicationServices.ApplicationPreference.XFactor = 65536.0f / Unit.ConvertToUnits(this.ApplicationUnit, target_unit, this.BaseFieldWidth);
            this.ApplicationServices.ApplicationPreference.YFactor = 65536.0f / Unit.ConvertToUnits(this.ApplicationUnit, target_unit, this.BaseFieldLength);
            // The preferences hold the margins in millimetres, whatever the display unit.
            this.ApplicationServices.ApplicationPreference.ZPlusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, target_unit, this.ZPlusMargin);
            this.ApplicationServices.ApplicationPreference.ZMinusMarginMM = Unit.ConvertToUnits(this.ApplicationUnit, target_unit, this.ZMinusMargin);
            this.ApplicationServices.ApplicationPreference.KXTopSurface = this.topKx;
            this.ApplicationServices.ApplicationPreference.KYTopSurface = this.topKy;
            this.ApplicationServices.ApplicationPreference.KXBottomSurface = this.bottomKx;
            this.ApplicationServices.ApplicationPreference.KYBottomSurface = this.bottomKy;
            this.ApplicationServices.ApplicationPreference.WarnWhenShapesOutsideMarkingField = this.WarnWhenShapesOutsideMarkingField;
        }
        /// <summary>
        /// Perform a validate values request, returning true for validation success.
        /// </summary>
        /// <returns><c>true</c> if validation success, <c>false</c> if an error occurred.</returns>
        public Boolean ValidateValues() {
            return true;
        }
    } // class MarkingAreaPreferenceViewModel
}     // namespace
