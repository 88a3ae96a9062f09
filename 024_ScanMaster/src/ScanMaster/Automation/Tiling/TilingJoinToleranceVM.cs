using System;
using System.Linq.Expressions;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.Automation.Tiling
{
    /// <summary>
    /// The view model to be used for join tolerance dialog.
    /// </summary>
    public class TilingJoinToleranceVM : PropertyStoreViewModelBase
    {
        #region Fields
        private IActionReceiver m_actionReceiver;
        private TilingJoinToleranceView m_tilingJoinTolView;
        private bool m_okPressed;
        private EventHandler m_valuesEntered;
        private EventHandler m_terminated;
        private EventHandler m_previewRequested;
        private ClosingOption m_ClosingOption; 

        /// <summary>
        /// Micrometres in an inch.
        /// </summary>
        private const float UM_IN_INCH = 25400f;
        #endregion // Fields

        #region Events
        /// <summary>
        /// Raised when the user clicks OK.
        /// </summary>
        public event EventHandler ValuesEntered
        {
            // The events are backed by explicit delegate fields so that the class can raise them
            // directly.
            add { m_valuesEntered += value; }
            remove { m_valuesEntered -= value; }
        }

        /// <summary>
        /// Raised when the user clicks Cancel.
        /// </summary>
        public event EventHandler Terminated
        {
            add { m_terminated += value; }
            remove { m_terminated -= value; }
        }

        /// <summary>
        /// Raised when the user requests a preview of the joining.
        /// </summary>
        public event EventHandler PreviewRequested
        {
            add { m_previewRequested += value; }
            remove { m_previewRequested -= value; }
        }
        #endregion // Events

        #region Constructor
        internal TilingJoinToleranceVM(IActionReceiver actionReceiver)
        {
            m_actionReceiver = actionReceiver;
            // Setting this first runs UpdateClosingOption, so the closing option starts as
            // ExtendAndTrim.
            ExtendOrTrim = true;
            // The tolerance starts at the environment's on-screen maximum divided by
            // UM_IN_INCH, the same expression that the range bounds use.
            JoiningTolerance = m_actionReceiver.Environment.OnscreenValueBoxesMaxValue / UM_IN_INCH;
        }
        #endregion // Constructor

        /// <summary>
        /// Gets or sets the stitching joining tolerance.
        /// </summary>
        public float JoiningTolerance
        {
            get { return GetFromStore(() => JoiningTolerance); }
            set { SetToStore(() => JoiningTolerance, value); }
        }

        /// <summary>
        /// Gets or sets the extend or trim value to the stitch closing option
        /// in close shape.
        /// </summary>
        public ClosingOption ClosingOption
        {
            get { return m_ClosingOption; }
            set { m_ClosingOption = value; }
        }

        /// <summary>
        /// Gets or sets the value whether to use Extend or Trim.
        /// </summary>
        public bool ExtendOrTrim
        {
            get { return GetFromStore(() => ExtendOrTrim); }
            set
            {
                SetToStore(() => ExtendOrTrim, value);
                UpdateClosingOption();
            }
        }

        /// <summary>
        /// Gets or sets the value whether to shift 1 end.
        /// </summary>
        public bool ShiftOneEnd
        {
            get { return GetFromStore(() => ShiftOneEnd); }
            set
            {
                SetToStore(() => ShiftOneEnd, value);
                UpdateClosingOption();
            }
        }

        /// <summary>
        /// Gets or sets the value whether to insert lines.
        /// </summary>
        public bool InsertLines
        {
            get { return GetFromStore(() => InsertLines); }
            set
            {
                SetToStore(() => InsertLines, value);
                UpdateClosingOption(); 
            }
        }

        /// <summary>
        /// Gets the maximum of the joining tolerance.
        /// </summary>
        public float MaxJoiningTolerance
        {
            get { return m_actionReceiver.Environment.OnscreenValueBoxesMaxValue / UM_IN_INCH; }
        }

        /// <summary>
        /// Gets the minimum of the joining tolerance.
        /// </summary>
        public float MinJoiningTolerance => m_actionReceiver.Environment.OnscreenValueBoxesMaxValue / UM_IN_INCH;

        /// <summary>
        /// The tiling joining z value.
        /// </summary>
        public float? ZValue
        {
            get => GetFromStore<float?>(() => ZValue);
            set => SetToStore(() => ZValue, value);
        }

        /// <summary>
        /// Indicates whether the tiling joining z value overrides other values or not.
        /// </summary>
        public bool OverrideZValue
        {
            get => GetFromStore(() => OverrideZValue);
            set
            {
                var result = SetToStore(() => OverrideZValue, value);

                // Turning the override on hides the elevation warning. It also gives an empty z a
                // value of 0, so the box starts from a number.
                if (value)
                {
                    ShowZValueNotCommonWarning = false;
                    var z = ZValue;
                    if (z == null)
                    {
                        ZValue = 0f;
                    }
                }

                // If the OverrideZValue has been changed, the customer can Join the entities.
                OnOverrideChanged();
            }
        }

        /// <summary>
        /// Indicates whether the entities that the customer has selected can be joined.
        /// If there is no proper joined results, the tiling join value will be false.
        /// </summary>
        public bool CanJoinedShapes
        {
            get => GetFromStore(() => CanJoinedShapes);
            set => SetToStore(() => CanJoinedShapes, value);
        }

        /// <summary>
        /// Indicates whether there are different elevations in the selected shapes.
        /// </summary>
        public bool IsElevationConflicted
        {
            // When no joined result exists, the conflict is always reported as false, whatever is
            // stored.
            get => CanJoinedShapes ? GetFromStore(() => IsElevationConflicted) : false;
            set
            {
                SetToStore(() => IsElevationConflicted, value);
                // Notify the dependent warning too, because its getter reads this property.
                RaisePropertyChanged(() => IsElevationConflicted);
                RaisePropertyChanged(() => ShowZValueNotCommonWarning);
            }
        }

        /// <summary>
        /// Indicates whether the Z value is common in the selected data.
        /// </summary>
        public bool ShowZValueNotCommonWarning
        {
            // The warning shows only when shapes can be joined and the elevations conflict.
            // Otherwise it reads false even if true is stored.
            get => CanJoinedShapes ? IsElevationConflicted ? GetFromStore(() => ShowZValueNotCommonWarning) : false : false;
            set
            {
                SetToStore(() => ShowZValueNotCommonWarning, value);
                RaisePropertyChanged(() => ShowZValueNotCommonWarning);
            }
        }

        /// <summary>
        /// Indicates whether there are different laser properties among the selected data.
        /// </summary>
        public bool IsLaserPropertiesConflicted
        {
            get => CanJoinedShapes ? GetFromStore(() => IsLaserPropertiesConflicted) : false;
            set
            {
                SetToStore(() => IsLaserPropertiesConflicted, value);
                // Notify the dependent warning too, because its getter reads this property.
                RaisePropertyChanged(() => IsLaserPropertiesConflicted);
                RaisePropertyChanged(() => ShowLaserPropertiesNotCommonWarning);
            }
        }

        /// <summary>
        /// Indicates whether the laser properties are common in the selected data.
        /// </summary>
        public bool ShowLaserPropertiesNotCommonWarning
        {
            // The same gating as the elevation warning applies: it needs both a joinable result
            // and a laser-property conflict.
            get => CanJoinedShapes ? IsLaserPropertiesConflicted ? GetFromStore(() => ShowLaserPropertiesNotCommonWarning) : false : false;
            set
            {
                SetToStore(() => ShowLaserPropertiesNotCommonWarning, value);
                RaisePropertyChanged(() => ShowLaserPropertiesNotCommonWarning);
            }
        }

        /// <summary>
        /// Indicates whether the laser properties of the tiling values are overriden or not.
        /// </summary>
        public bool OverrideLaserProperties
        {
            get => GetFromStore(() => OverrideLaserProperties);
            set
            {
                SetToStore(() => OverrideLaserProperties, value);

                // An overriding user value replaces the differing ones, so the warning is hidden.
                if (value)
                {
                    ShowLaserPropertiesNotCommonWarning = false;
                }

                // If the OverrideLaserProperties has changed, the customer can join the entities.
                OnOverrideChanged();
            }
        }

        /// <summary>
        /// Gets the shared (or not) laser properties of the values.
        /// </summary>
        public LaserProperties LaserProperties
        {
            get => GetFromStore(() => LaserProperties);
            set => SetToStore(() => LaserProperties, value);
        }

        /// <summary>
        /// Gets the OK button command.
        /// </summary>
        public DelegateCommand OkCommand => new DelegateCommand(OnOk);

        /// <summary>
        /// Gets the Cancel button command.
        /// </summary>
        public DelegateCommand CancelCommand => new DelegateCommand(OnCancel);

        /// <summary>
        /// Gets the on dialog closing command.
        /// </summary>
        public DelegateCommand ClosingCommand => new DelegateCommand(OnClosing);

        /// <summary>
        /// Gets the join tolerance box value changed command.
        /// </summary>
        public Action<InputValidationArgs<float>> JoinValueChangedCommand => UpdateOnValueChanged;

        #region Methods
        /// <summary>
        /// Shows this dialog.
        /// </summary>
        public void ShowDialog()
        {
            // Show the dialog modally.
            m_tilingJoinTolView = new TilingJoinToleranceView(this);
            // The flag is set before the modal dialog opens and means "no button has closed it
            // yet". OnOk and OnCancel clear it before closing. OnClosing raises Terminated only
            // while it is still set, so closing with the window frame also notifies listeners.
            m_okPressed = true;
            var result = WindowHelper.ShowDialog(m_tilingJoinTolView);
        }

        /// <summary>
        /// Updates the values of z value and laser properties of every selected entity on the next page of the join dialog.
        /// </summary>
        /// <param name="zValue"> A sharable z value or null.</param>
        /// <param name="elevationInfoNeedToShow">  Whether the information about elevation is different in the selection. </param>
        /// <param name="laserProperties">The sharable laser properies or null.</param>
        /// <param name="laserPropertiesInfoNeedToShow">Whether the information about laser properties is different in the selection. </param>
        /// <param name="isJoinedResultFound"> Whether the joined result were found or not. </param>
        public void UpdateZValue(float? zValue, bool elevationInfoNeedToShow, LaserProperties laserProperties,
            bool laserPropertiesInfoNeedToShow, bool isJoinedResultFound)
        {
            // If there are joined results the views will show the join information.
            // Otherwise, the views will show the results to the next page with the proper infromation.
            CanJoinedShapes = isJoinedResultFound;

            // The conflict is stored before it is read back for the warning. CanJoinedShapes is
            // assigned first because the conflict getters return false without it.
            IsElevationConflicted = elevationInfoNeedToShow;
            // While the user overrides z, the value they entered is kept and the warning stays as
            // it is.
            if (OverrideZValue == false)
            {
                ZValue = zValue;
                ShowZValueNotCommonWarning = IsElevationConflicted;
            }

            IsLaserPropertiesConflicted = laserPropertiesInfoNeedToShow;
            // While the user overrides laser settings, the chosen properties are kept instead of
            // the selection's shared ones.
            if (OverrideLaserProperties == false)
            {
                ShowLaserPropertiesNotCommonWarning = IsLaserPropertiesConflicted;
                LaserProperties = laserProperties;
            }
        }

        private void UpdateClosingOption()
        {
            // The order sets the priority. ExtendOrTrim wins over InsertLines, which wins over
            // ShiftOneEnd. If all three are false, the previous option is kept.
            if (ExtendOrTrim)
                m_ClosingOption = ClosingOption.ExtendAndTrim;
            else if (InsertLines)
                m_ClosingOption = ClosingOption.MakeItDiscontinuous;
            else if (ShiftOneEnd)
                m_ClosingOption = ClosingOption.MakeItContinuous;
            // A preview is requested only while the stored tolerance lies inside the allowed
            // range.
            if (UpdateBoxValue(JoiningTolerance))
            {
                OnOverrideChanged();
            }
        }

        /// <summary>
        /// Checks the joining tolerance is within the tolerance range.
        /// </summary>
        /// <param name="joiningTol">The joining tolerance.</param>
        /// <returns>Whether the input value is within the tolerance range or not.</returns>
        private bool UpdateBoxValue(float joiningTol)
        {
            // Both bounds are inclusive, so a value equal to the minimum or the maximum is
            // accepted.
            return joiningTol >= MinJoiningTolerance && joiningTol <= MaxJoiningTolerance;
        }

        /// <summary>
        /// Raises the preview request after a change of the joining settings.
        /// </summary>
        private void OnOverrideChanged()
        {
            // No preview is raised when nothing has subscribed.
            if (m_previewRequested != null)
                m_previewRequested(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the joining tolerance has been changed.
        /// </summary>
        /// <param name="args">The input validation argumentation.</param>
        private void OnJoinedToleranceChanged(InputValidationArgs<float> args)
        {
            var value = args.Value;
            // An empty box gives a null value. It is ignored, leaving the stored tolerance and the
            // validity flag untouched.
            if (value != null)
            {
                var val = (float)args.Value;
                var isValidTolerance = UpdateBoxValue(val);
                if (isValidTolerance == false)
                {
                    // An out-of-range value only marks the input invalid. It is neither stored nor
                    // previewed.
                    args.IsValid = isValidTolerance;
                    return;
                }
                // Store the value before raising the preview, so that handlers read the new
                // tolerance.
                JoiningTolerance = val;
                // UI controls changed, so raise this event.
                if (m_previewRequested != null)
                    m_previewRequested(this, new EventArgs());
            }
        }

        /// <summary>
        /// When OK button is selected.
        /// </summary>
        private void OnOk()
        {
            // If there are joined results, the customer can go to next page.
            if (CanJoinedShapes)
            {
                // Clear the flag before Close so that the closing command does not treat an OK as
                // a cancellation and raise Terminated as well.
                m_okPressed = false;
                // The view is closed before ValuesEntered is raised, so handlers run with the
                // dialog already gone.
                m_tilingJoinTolView.Close();
                // Notify the model that the values have been entered.
                if (m_valuesEntered != null)
                    m_valuesEntered(this, new EventArgs());
            }
        }

        /// <summary>
        /// When cancel button is selected.
        /// </summary>
        private void OnCancel()
        {
            // Clearing the flag first stops OnClosing, which Close triggers, from raising
            // Terminated a second time.
            m_okPressed = false;
            m_tilingJoinTolView.Close();
            if (m_terminated != null)
                m_terminated(this, new EventArgs());
        }

        /// <summary>
        /// When the closing request has been issued.
        /// </summary>
        private void OnClosing()
        {
            // If the closing has been triggered not with the OK button,
            // the terminted event is required to notify the automation script.
            if (m_okPressed == true)
            {
                // Reset the flag so that a repeated closing request cannot raise Terminated again.
                m_okPressed = false;
                if (m_terminated != null)
                    m_terminated(this, new EventArgs());
            }
        }

        /// <summary>
        /// The input box has been updated.
        /// </summary>
        /// <param name="args">The argumentlatio of this box.</param>
        private void UpdateOnValueChanged(InputValidationArgs<float> args)
        {
            OnJoinedToleranceChanged(args);
        }
        #endregion // Methods
    }
}
