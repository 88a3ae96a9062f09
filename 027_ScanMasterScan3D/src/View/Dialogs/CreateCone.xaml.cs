/*
 * Backs a WPF dialog that collects a cone's position (X, Y, Z), base radius, top radius and
 * height, and serves as its own data context for bindings. Default values and size and location
 * limits depend on the unit passed to the constructor. The two radii are cross-checked each time
 * either one is set, and again through validation delegates exposed for input controls. IsValid
 * combines that radius check with the errors held in an ErrorContainer. Pressing OK sets
 * DialogResult to true.
 */
using Ixtador.Forms.Wpf.Controls;
using System;
using System.Windows;
using System.ComponentModel;

namespace ScanMaster.Scan3D.View.Dialogs
{
    public sealed partial class CreateCone : Window, INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // Events

        #region Constructors
        public CreateCone(ThreeDCore.Unit unit)
        {
            this.InitializeComponent();

            // Default values
            this.X = 0;
            this.Y = 0;
            this.Z = 0;
            this.unit = unit;
            // Defaults depend on the unit: 10 and 25 in millimetre mode, 0.4 and 1 otherwise. With
            // TopRadius 0, each pair passes the unequal-radius check, so the dialog opens without
            // the radius error.
            this.BaseRadius = unit == ThreeDCore.Unit.Millimeter ? 10 : 0.4;
            this.TopRadius = 0;
            this.ConeHeight = unit == ThreeDCore.Unit.Millimeter ? 25 : 1;

            // ErrorContainer collects per-field input errors. Each change it reports is forwarded
            // as a change of IsValid, so bindings on IsValid re-read it.
            this.ErrorContainer = new ErrorContainer();
            this.ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;

            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;
            this.unit =unit;
        }

        #endregion

        #region Public Properties

        public ErrorContainer ErrorContainer { get;  set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        private double baseRadius;
        /// <summary>
        /// Setting either radius revalidates the pair immediately, so the error text reflects the
        /// latest two values.
        /// </summary>
        public double BaseRadius 
        { 
            get => baseRadius; 
            set
            {
                baseRadius = value;
                ValidateBaseAndTopRadius();
            }
        }

        private double topRadius;
        public double TopRadius
        {
            get => topRadius;
            set
            {
                topRadius = value;
                ValidateBaseAndTopRadius();
            }
        }

        private ThreeDCore.Unit unit;

        /// <summary>
        /// Largest allowed shape size, read from Shape3D for the current unit.
        /// </summary>
        public float MaxDimensions => this.unit == ThreeDCore.Unit.Millimeter ? ThreeDCore.Shape3D.MaximumDimensionsMillimeterMode : ThreeDCore.Shape3D.MaximumDimensionsInchMode;


        public double ConeHeight { get; set; }
        public string BaseAndTopRadiusValidityError { get; set; }

        /// <summary>
        /// True only when no field error is held and the radii differ. The radius check runs when a
        /// radius is set, so this reads the stored error text instead of comparing again.
        /// </summary>
        public bool IsValid => !this.ErrorContainer.HasError && string.IsNullOrEmpty(BaseAndTopRadiusValidityError);

        /// <summary>
        /// Each get returns a new delegate wrapping CustomBaseRadiusValidate, which an input
        /// control can call with the value being entered.
        /// </summary>
        public Action<InputValidationArgs<double>> CustomBaseRadiusValidationCommand
        {
            get
            {
                return new Action<InputValidationArgs<double>>(validationArgs => CustomBaseRadiusValidate(validationArgs));
            }
        }

        public Action<InputValidationArgs<double>> CustomTopRadiusValidationCommand
        {
            get
            {
                return new Action<InputValidationArgs<double>>(validationArgs => CustomTopRadiusValidate(validationArgs));
            }
        }
        #endregion
        #region Public Methods

        public float MaxLocationLimit => this.unit == ThreeDCore.Unit.Millimeter ? ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode : ThreeDCore.Shape3D.MaxLocationLimitInchMode;

        /// <summary>
        /// The location range is symmetric around zero: the minimum is the negated maximum for the
        /// same unit.
        /// </summary>
        public float MinLocationLimit => this.unit == ThreeDCore.Unit.Millimeter ? -ThreeDCore.Shape3D.MaxLocationLimitMillimeterMode : -ThreeDCore.Shape3D.MaxLocationLimitInchMode;

        #endregion // Public Methods

        #region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(ScanMasterDesigner.Framework.Wpf.ViewModelBase.GetPropertyName(() => this.IsValid));
        }

        /// <summary>
        /// Writes the entered value straight into the backing field, then runs the shared check. It
        /// only ever marks the args invalid, never valid. Example: with top radius 0, entering base
        /// 0 yields the not-equal error, while entering 5 leaves the args untouched.
        /// </summary>
        void CustomBaseRadiusValidate(InputValidationArgs<double> validationArgs)
        {
            if(validationArgs.Value.HasValue)
            {
                double value = validationArgs.Value.Value;
                baseRadius = value;
                var isValid = ValidateBaseAndTopRadius();
                if(!isValid)
                {
                    validationArgs.IsValid = isValid;
                    validationArgs.Error = BaseAndTopRadiusValidityError;
                }
            }
        }

        void CustomTopRadiusValidate(InputValidationArgs<double> validationArgs)
        {
            if (validationArgs.Value.HasValue)
            {
                double value = validationArgs.Value.Value;
                topRadius = value;
                var isValid = ValidateBaseAndTopRadius();
                if (!isValid)
                {
                    validationArgs.IsValid = isValid;
                    validationArgs.Error = BaseAndTopRadiusValidityError;
                }
            }
        }

        /// <summary>
        /// Radii are compared exactly: 5 and 5 fail, while 5 and 5.0001 pass. Success sets the
        /// error text to null, which IsValid treats as no error. The change notice is raised in
        /// both cases.
        /// </summary>
        bool ValidateBaseAndTopRadius()
        {
            bool isValid = this.baseRadius != this.topRadius;
            BaseAndTopRadiusValidityError = isValid ? null : LocalizingResources.ErrorMsg_CreateCone_BaseTopRadiusShouldNotEqual;
            OnPropertyChanged(ScanMasterDesigner.Framework.Wpf.ViewModelBase.GetPropertyName(() => this.BaseAndTopRadiusValidityError));

            return isValid;
        }

        #endregion // Private Methods

        /// <summary>
        /// OK closes the dialog as confirmed; the callers act only on a true DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
