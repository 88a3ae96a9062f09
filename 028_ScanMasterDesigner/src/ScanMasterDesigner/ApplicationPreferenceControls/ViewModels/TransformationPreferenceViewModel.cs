/*
 * Lets the user edit the transformation preferences: an enable flag, X/Y/Z offsets, a rotation
 * angle with its reference point, and X/Y inversion. The constructor copies the current values
 * from ApplicationServices.ApplicationPreference into the base class's property store. The editing
 * service's change event keeps unit conversions and offset limits current while the dialog is
 * open. ValidateValues checks offsets and reference points against the computed limits, and
 * CommitValues writes the edited values back to the application preference. Template and ViewModel
 * hand the hosting editor a view type and this object as its model.
 */
using DevComponents.DotNetBar;
using Ixtador.Framework;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.UsersAndGroups;
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModels
{
    class TransformationPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        /// <summary>
        /// The subscription is made before initialize runs, so unit or factor changes raised during
        /// loading also reach OnPropertyChanged.
        /// </summary>
        public TransformationPreferenceViewModel(IApplicationService applicationServices, IProjectTypePreferenceEditingService preferenceEditingService)
        {
            // ApplicationServices must be assigned before initialize, because initialize reads
            // every starting value and limit from ApplicationServices.ApplicationPreference.
            ApplicationServices = applicationServices;
            _IProjectTypePreferenceEditingService = preferenceEditingService;
            _IProjectTypePreferenceEditingService.ApplicationPreferenceChanged += OnPropertyChanged;
            initialize();
        }
        /// <summary>
        /// Kept only for the event subscription made in the constructor; it is not read again here.
        /// </summary>
        private IProjectTypePreferenceEditingService _IProjectTypePreferenceEditingService;
        /// <summary>
        /// The backing field is hidden from the debugger's variable views; the value is still
        /// visible through the ApplicationServices property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IApplicationService _IApplicationService;

        public IApplicationService ApplicationServices
        {
            get
            {
                return _IApplicationService;
            }
            set
            {
                _IApplicationService = value;
            }
        }
        /// <summary>
        /// Every value property reads and writes the base class's store, with the lambda naming
        /// which stored entry is meant, rather than using its own backing field.
        /// </summary>
        public bool TransformEnabled
        {
            get
            {
                bool returnValue = default(bool);
                returnValue = this.GetFromStore(() => TransformEnabled);
                return returnValue;
            }
            set
            {
                // Turning the transform on resets every offset, the rotation and both reference
                // coordinates to zero and clears both inversions. Setting false changes nothing
                // else.
                bool isTransformEnabled = this.SetToStore(() => TransformEnabled, value);
                if ((value == true))
                {
                    OffsetX = 0;
                    OffsetY = 0;
                    OffsetZ = 0;
                    RotationAngle = 0;
                    RotationReferenceX = 0;
                    RotationReferenceY = 0;
                    InvertX = (false);
                    InvertY = (false);
                }
            }
        }
        public float OffsetX
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => OffsetX);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => OffsetX, value);
            }
        }
        /// <summary>
        /// Evaluated on every read, so the result follows the current user's permission for the
        /// transformation-preference feature, not a cached value.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                bool returnValue;
                returnValue = UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.Transformation);
                return returnValue;
            }
        }
        public float OffsetY
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => OffsetY);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => OffsetY, value);
            }
        }
        public float OffsetZ
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => OffsetZ);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => OffsetZ, value);
            }
        }
        public float RotationAngle
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => RotationAngle);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => RotationAngle, value);
            }
        }
        public float RotationReferenceX
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => RotationReferenceX);
                return returnValue;
            }
            set
            {
                // Unlike the other setters, this one discards the result of SetToStore; the value
                // is stored the same way.
                this.SetToStore(() => RotationReferenceX, value);
            }
        }
        public float RotationReferenceY
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => RotationReferenceY);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => RotationReferenceY, value);
            }
        }
        public bool InvertX
        {
            get
            {
                bool returnValue;
                returnValue = this.GetFromStore(() => InvertX);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => InvertX, value);
            }
        }
        public bool InvertY
        {
            get
            {
                bool returnValue;
                returnValue = this.GetFromStore(() => InvertY);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => InvertY, value);
            }
        }
        /// <summary>
        /// The getter never reads the stored label. It formats the localized X-offset text with the
        /// current unit name, so a value given to the setter does not change what is shown.
        /// </summary>
        public string LabelOffsetX
        {
            get
            {
                string returnValue;
                // The unit name comes from LabelOffsetUnit, so the label follows ApplicationUnit,
                // for example an inch name when the unit is Inch.
                returnValue = string.Format(CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Xoffset, LabelOffsetUnit());
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => LabelOffsetX, value);
            }
        }
        public string LabelOffsetY
        {
            get
            {
                string returnValue;
                returnValue = string.Format(CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Yoffset, LabelOffsetUnit());
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => LabelOffsetY, value);
            }
        }
        public string LabelOffsetZ
        {
            get
            {
                string returnValue;
                returnValue = string.Format(CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Zoffset, LabelOffsetUnit());
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => LabelOffsetZ, value);
            }
        }
        /// <summary>
        /// Reference-point labels use the same unit text as the offsets. ApplicationUnit's setter
        /// raises change notices only for the three offset labels, not these two.
        /// </summary>
        public string LabelRotationReferenceX
        {
            get
            {
                string returnValue;
                returnValue = string.Format(CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_XReference, LabelOffsetUnit());
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => LabelRotationReferenceX, value);
            }
        }
        public string LabelRotationReferenceY
        {
            get
            {
                string returnValue;
                returnValue = string.Format(CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_YReference, LabelOffsetUnit());
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => LabelRotationReferenceY, value);
            }
        }
        /// <summary>
        /// The offset limits are stored like any other value but are computed by initialize and
        /// OnPropertyChanged. Each minimum is the negated maximum, except on Z, where both come
        /// from separate margins.
        /// </summary>
        public float MinimumOffsetX
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MinimumOffsetX);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MinimumOffsetX, value);
            }
        }
        public float MaximumOffsetX
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MaximumOffsetX);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MaximumOffsetX, value);
            }
        }
        public float MinimumOffsetY
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MinimumOffsetY);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MinimumOffsetY, value);
            }
        }
        public float MaximumOffsetY
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MaximumOffsetY);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MaximumOffsetY, value);
            }
        }
        /// <summary>
        /// Unlike X and Y, the Z limits do not depend on a factor. They are the preference's plus
        /// and minus margins, which are in millimeters and are converted into the current unit.
        /// </summary>
        public float MaximumOffsetZ
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MaximumOffsetZ);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MaximumOffsetZ, value);
            }
        }
        public float MinimumOffsetZ
        {
            get
            {
                float returnValue;
                returnValue = this.GetFromStore(() => MinimumOffsetZ);
                return returnValue;
            }
            set
            {
                bool returnValue = this.SetToStore(() => MinimumOffsetZ, value);
            }
        }
        public Ixtador.Framework.Unit ApplicationUnit
        {
            get
            {
                Ixtador.Framework.Unit returnValue;
                returnValue = this.GetFromStore(() => ApplicationUnit);
                return returnValue;
            }
            // The three offset-label notices are raised before the new unit is stored.
            set
            {
                this.RaisePropertyChanged(() => LabelOffsetX);
                this.RaisePropertyChanged(() => LabelOffsetY);
                this.RaisePropertyChanged(() => LabelOffsetZ);
                this.SetToStore(() => ApplicationUnit, value);
            }
        }
        private void initialize()
        {
            // initialize fills the store in a fixed order: the unit first, because the offset
            // limits below are converted into it, and TransformEnabled before the offsets. If that
            // flag is true, its setter zeroes the offsets, and the offsets loaded afterwards then
            // replace those zeros.
            Ixtador.Framework.Unit mmUnit = default(Ixtador.Framework.Unit);
            ApplicationUnit = ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
            TransformEnabled = ApplicationServices.ApplicationPreference.TransformEnabled;
            OffsetX = ApplicationServices.ApplicationPreference.OffsetX;
            OffsetY = ApplicationServices.ApplicationPreference.OffsetY;
            OffsetZ = ApplicationServices.ApplicationPreference.OffsetZ;
            RotationAngle = ApplicationServices.ApplicationPreference.RotationAngle;
            RotationReferenceX = ApplicationServices.ApplicationPreference.RotationReferenceX;
            RotationReferenceY = ApplicationServices.ApplicationPreference.RotationReferenceY;
            InvertX = ApplicationServices.ApplicationPreference.InvertX;
            InvertY = ApplicationServices.ApplicationPreference.InvertY;
            mmUnit = new Ixtador.Framework.Unit(UnitType.Millimeter);
            // The X range is 200 mm divided by XFactor, converted into the current unit. For
            // example, XFactor 2 gives 100 mm, so in millimeters the limits are -100 to 100.
            MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(mmUnit, ApplicationUnit, 200 / ApplicationServices.ApplicationPreference.XFactor);
            MinimumOffsetX = MaximumOffsetX * (-1);
            MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(mmUnit, ApplicationUnit, 200 / ApplicationServices.ApplicationPreference.YFactor);
            MinimumOffsetY = MaximumOffsetY * (-1);
            // The Z limits convert into ApplicationDefaultUnit read directly from the preference.
            // That is the same unit just copied into ApplicationUnit above.
            MaximumOffsetZ = Ixtador.Framework.Unit.ConvertToUnits(mmUnit, ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, ApplicationServices.ApplicationPreference.ZPlusMarginMM);
            MinimumOffsetZ = Ixtador.Framework.Unit.ConvertToUnits(mmUnit, ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, ApplicationServices.ApplicationPreference.ZMinusMarginMM);
        }
        /// <summary>
        /// Reacts to preference changes made while editing. A unit change converts the stored
        /// lengths, and an XFactor or YFactor change recomputes only that axis's limits. Any other
        /// property name is ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            bool isTransformEnabled = default(bool);
            Ixtador.Framework.Unit unit = default(Ixtador.Framework.Unit);
            bool isChangedPropertyWidth = default(bool);
            bool isChangedPropertyHeight = default(bool);
            float height = default(float);
            // The isChangedPropertyWidth flag is true when the changed property is the default
            // unit, and ChangedProperty then carries the new Unit.
            isChangedPropertyWidth = string.Compare(e.ChangedPropertyName, ApplicationPreference.ApplicationDefaultUnitPropertyName, StringComparison.Ordinal) == 0;
            if (isChangedPropertyWidth == true)
            {
                unit = ((Ixtador.Framework.Unit)(e.ChangedProperty));
                isTransformEnabled = TransformEnabled;
                // Lengths are converted only while the transform is enabled. When it is off, the
                // stored numbers stay as they are and only ApplicationUnit switches.
                if (isTransformEnabled == true)
                {
                    // Conversions run from the old ApplicationUnit to the new unit. This must
                    // happen before ApplicationUnit is reassigned below, or the source and target
                    // units would be the same. For example, an offset of 25.4 in millimeters
                    // becomes the inch equivalent.
                    OffsetX = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, OffsetX);
                    OffsetY = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, OffsetY);
                    OffsetZ = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, OffsetZ);
                    RotationReferenceX = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, RotationReferenceX);
                    RotationReferenceY = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, RotationReferenceY);
                    MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, MaximumOffsetX);
                    MinimumOffsetX = MaximumOffsetX * (-1);
                    MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(ApplicationUnit, unit, MaximumOffsetY);
                    MinimumOffsetY = MaximumOffsetY * (-1);
                    // The Z limits are rebuilt from the millimeter margins, not converted from
                    // their current values.
                    MaximumOffsetZ = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit(UnitType.Millimeter), unit, ApplicationServices.ApplicationPreference.ZPlusMarginMM);
                    MinimumOffsetZ = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit(UnitType.Millimeter), unit, ApplicationServices.ApplicationPreference.ZMinusMarginMM);
                }
                // The new unit is stored last. Its setter also raises change notices for the
                // offset labels so they show the new unit name.
                ApplicationUnit = ((Ixtador.Framework.Unit)(e.ChangedProperty));
            }
            else
            {
                // The XFactor case: ChangedProperty carries the new factor as a float, and only
                // the X limits are rebuilt as 200 mm divided by it, converted into the current
                // unit. The current OffsetX value is left unchanged even if it now falls outside
                // the range.
                isChangedPropertyHeight = string.Compare(e.ChangedPropertyName, ApplicationPreference.XFactorPropertyName, StringComparison.Ordinal) == 0;
                if (isChangedPropertyHeight == true)
                {
                    height = ((float)(e.ChangedProperty));
                    MaximumOffsetX = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit(UnitType.Millimeter), ApplicationUnit, 200 / height);
                    MinimumOffsetX = MaximumOffsetX * (-1);
                }
                else
                {
                    // The Y factor is matched by the member name of YFactor, while XFactor is
                    // matched through a property-name constant. Both comparisons are ordinal and
                    // case-sensitive.
                    isChangedPropertyHeight = string.Compare(e.ChangedPropertyName, nameof(ApplicationPreference.YFactor), StringComparison.Ordinal) == 0;
                    if (isChangedPropertyHeight == true)
                    {
                        height = ((float)(e.ChangedProperty));
                        MaximumOffsetY = Ixtador.Framework.Unit.ConvertToUnits(new Ixtador.Framework.Unit(UnitType.Millimeter), ApplicationUnit, 200 / height);
                        MinimumOffsetY = MaximumOffsetY * (-1);
                    }
                }
            }
        }
        /// <summary>
        /// Maps ApplicationUnit to the localized unit name used in the labels. Inch gives the
        /// inches text; Millimeter and every other unit type fall back to the millimeter text.
        /// </summary>
        private string LabelOffsetUnit()
        {
            UnitType inUnitType = default(UnitType);
            Ixtador.Framework.Unit currentUnit = default(Ixtador.Framework.Unit);
            string returnString = default(string);
            currentUnit = ApplicationUnit;
            UnitType tempVariable = currentUnit.UnitType;
            inUnitType = tempVariable;
            switch (inUnitType)
            {
                case UnitType.Inch:
                    {
                        returnString = LocalizingResources.GeneralUnitType_Inches;
                    }
                    break;
                case UnitType.Millimeter:
                    {
                        returnString = LocalizingResources.GeneralUnitType_mm;
                    }
                    break;
                default:
                    {
                        returnString = LocalizingResources.GeneralUnitType_mm;
                    }
                    break;
            }
            return returnString;
        }
        /// <summary>
        /// The category is the project-preferences resource text, while ItemName gives the
        /// transformation text shown for this entry.
        /// </summary>
        public string CategoryName
        {
            get
            {
                string returnValue = default(string);
                returnValue = LocalizingResources.ApplicationPreferences_Project;
                return returnValue;
            }
        }
        /// <summary>
        /// Writes the unit, flag, offsets, rotation and inversions back to the application
        /// preference. The computed limits are not written. CommitValues does not call
        /// ValidateValues itself.
        /// </summary>
        public void CommitValues()
        {
            // Assigning ApplicationDefaultUnit here may itself raise the preference's change
            // event. In that case OnPropertyChanged would convert from ApplicationUnit to the same
            // unit.
            ApplicationServices.ApplicationPreference.ApplicationDefaultUnit = ApplicationUnit;
            ApplicationServices.ApplicationPreference.TransformEnabled = TransformEnabled;
            ApplicationServices.ApplicationPreference.OffsetX = OffsetX;
            ApplicationServices.ApplicationPreference.OffsetY = OffsetY;
            ApplicationServices.ApplicationPreference.OffsetZ = OffsetZ;
            ApplicationServices.ApplicationPreference.RotationAngle = RotationAngle;
            ApplicationServices.ApplicationPreference.RotationReferenceX = RotationReferenceX;
            ApplicationServices.ApplicationPreference.RotationReferenceY = RotationReferenceY;
            ApplicationServices.ApplicationPreference.InvertX = InvertX;
            ApplicationServices.ApplicationPreference.InvertY = InvertY;
        }
        public string ItemName
        {
            get
            {
                string returnValue = default(string);
                returnValue = LocalizingResources.ApplicationPreferences_Transformation;
                return returnValue;
            }
        }
        /// <summary>
        /// Validation uses inclusive bounds. With limits of -100 to 100, an OffsetX of 100 passes
        /// and 100.5 fails.
        /// </summary>
        public bool ValidateValues()
        {
            bool returnValue = default(bool);
            // The rotation reference point is checked against the X and Y offset ranges, because
            // it has no limits of its own. RotationAngle and both inversion flags are not checked
            // at all.
            returnValue = ((OffsetX >= MinimumOffsetX) && ((OffsetX <= MaximumOffsetX) && ((OffsetY >= MinimumOffsetY) && ((OffsetY <= MaximumOffsetY) && ((OffsetZ >= MinimumOffsetZ) && ((OffsetZ <= MaximumOffsetZ) && ((RotationReferenceX >= MinimumOffsetX) && ((RotationReferenceX <= MaximumOffsetX) && ((RotationReferenceY >= MinimumOffsetY) && (RotationReferenceY <= MaximumOffsetY)))))))))) != false;
            return returnValue;
        }
        /// <summary>
        /// Each read builds a new DataTemplate whose visual tree creates a
        /// TransformationPreferenceView. No template is cached between reads.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate returnValue = default(DataTemplate);
                FrameworkElementFactory mainStack = default(FrameworkElementFactory);
                DataTemplate dataTemplate = default(DataTemplate);
                // Generate the DataTemplate  
                returnValue = new DataTemplate();
                mainStack = new FrameworkElementFactory(typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.TransformationPreferenceView));
                returnValue.VisualTree = mainStack;
                dataTemplate = returnValue;
                return dataTemplate;
            }
        }
        /// <summary>
        /// Returns this object itself, so whatever the editor binds to here is this view model with
        /// its property store.
        /// </summary>
        public object ViewModel
        {
            get
            {
                object returnValue = default(object);
                returnValue = this;
                return returnValue;
            }
        }
    }
}
