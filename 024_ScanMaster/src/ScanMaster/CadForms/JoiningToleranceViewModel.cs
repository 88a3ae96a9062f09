/*
 * Backs a canvas dialog for joining shapes: it holds a joining tolerance, a closing option chosen
 * from three flags, and optional Z value and laser property overrides, with most state kept in the
 * property store of PropertyStoreViewModelBase. Initialize must run before anything reads
 * MaxJoiningTolerance, since it stores the action receiver that property reads; it then runs
 * DoClosing, which validates the tolerance against that maximum. Setters feed into DoClosing or
 * RefreshPreview, which raises Refresh for a new preview unless DisablePreview is on, in which
 * case it clears CanJoinedShapes instead. The Ok, Cancel and Closing events are raised only
 * through the matching commands.
 */
using A;
namespace ScanMaster.CadForms;

using System;
using System.Linq.Expressions;
using System.Windows;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Algorithms;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;

internal class JoiningToleranceViewModel : PropertyStoreViewModelBase, ICanvasDialog
{
    /// <summary>
    /// Set by DoClosing from the three option flags or directly through the ClosingOption setter; a
    /// direct write holds only until DoClosing next runs with one of the flags true.
    /// </summary>
    ClosingOption closingOption;

    /// <summary>
    /// Stored by Initialize; MaxJoiningTolerance dereferences it, so reading that property before
    /// Initialize throws NullReferenceException.
    /// </summary>
    IActionReceiver actionReceiver;

    /// <summary>
    /// Held in a field rather than the store; when true, RefreshPreview stops raising Refresh and
    /// RefreshInvaildOptionOption starts raising it.
    /// </summary>
    bool disablePreview;

    /// <summary>
    /// Replaced by every Show call and used by Close and Hide.
    /// </summary>
    ScanMaster.CadForms.JoiningToleranceView view;

    public JoiningToleranceViewModel()
    {
    }


    /// <summary>
    /// Stored without side effects; only ValidateJoinValue(InputValidationArgs) refreshes the
    /// preview after writing it, so a direct set such as the one in Initialize does not.
    /// </summary>
    public float JoiningTolerance
    {
        get
        {
            try
            {
                return this.GetFromStore<float>(() => JoiningTolerance);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                SetToStore<float>(() => JoiningTolerance, value);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Each of the three option flags writes the store and then reruns DoClosing, which maps the
    /// flags to a ClosingOption by fixed precedence and refreshes the preview when the current
    /// tolerance is in range.
    /// </summary>
    public bool ExtendOrTrim
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => ExtendOrTrim);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                SetToStore<bool>(() => ExtendOrTrim, value);
                DoClosing();
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Lowest precedence in DoClosing: it decides the option only when both ExtendOrTrim and
    /// InsertLines are false.
    /// </summary>
    public bool ShiftOneEnd
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => ShiftOneEnd);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                SetToStore<bool>(() => ShiftOneEnd, value);
                DoClosing();
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Checked in DoClosing after ExtendOrTrim, so it takes effect only when ExtendOrTrim is false.
    /// </summary>
    public bool InsertLines
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => InsertLines);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                SetToStore<bool>(() => InsertLines, value);
                DoClosing();
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Upper bound derived from the environment's on-screen value box maximum divided by 100; a
    /// maximum of 1000 gives 10.
    /// </summary>
    public float MaxJoiningTolerance
    {
        get
        {
            try
            {
                return actionReceiver.Environment.OnscreenValueBoxesMaxValue / 100f;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    /// <summary>
    /// Fixed lower bound; ValidateJoinValue rejects anything below it, so 0.005 fails while 0.01
    /// passes.
    /// </summary>
    public float MinJoiningTolerance
    {
        get
        {
            try
            {
                return 0.01f;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    /// <summary>
    /// Reads false whenever CanJoinedShapes is false, regardless of what the store holds.
    /// </summary>
    public bool IsLaserPropertiesConflicted
    {
        get
        {
            try
            {
                if (!this.CanJoinedShapes)
                {
                    return false;
                }
                return this.GetFromStore<bool>(() => IsLaserPropertiesConflicted);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => IsLaserPropertiesConflicted, value);
                // The warning property is derived from this one, so both changes are announced.
                this.RaisePropertyChanged(() => IsLaserPropertiesConflicted);
                this.RaisePropertyChanged(() => ShowLaserPropertiesNotCommonWarning);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// True only when joining is possible, the laser properties conflict and the stored flag is
    /// set; any of the three being false yields false.
    /// </summary>
    public bool ShowLaserPropertiesNotCommonWarning
    {
        get
        {
            try
            {
                if (this.CanJoinedShapes && this.IsLaserPropertiesConflicted)
                {
                    return this.GetFromStore<bool>(() => ShowLaserPropertiesNotCommonWarning);
                }
                return false;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => ShowLaserPropertiesNotCommonWarning, value);
                this.RaisePropertyChanged(() => ShowLaserPropertiesNotCommonWarning);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public bool OverrideLaserProperties
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => OverrideLaserProperties);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => OverrideLaserProperties, value);
                // Turning the override on copies the conflict state into the warning; turning it
                // off leaves the warning as it was.
                if (value)
                {
                    this.ShowLaserPropertiesNotCommonWarning = this.IsLaserPropertiesConflicted;
                }
                this.RefreshPreview();
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public LaserProperties LaserProperties
    {
        get
        {
            try
            {
                return this.GetFromStore<LaserProperties>(() => LaserProperties);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<LaserProperties>(() => LaserProperties, value);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Exposes a delegate rather than a command; it receives InputValidationArgs, which
    /// OnJoinValueChanged validates and may mark invalid.
    /// </summary>
    public Action<InputValidationArgs<float>> JoinValueChangedCommand
    {
        get
        {
            try
            {
                return this.OnJoinValueChanged;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    /// <summary>
    /// Each read builds a new DelegateCommand; OkCommand, CancelCommand and ClosingCommand only
    /// raise their matching event.
    /// </summary>
    public DelegateCommand OkCommand
    {
        get
        {
            try
            {
                return new DelegateCommand(this.OnOkCommand);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    public DelegateCommand CancelCommand
    {
        get
        {
            try
            {
                return new DelegateCommand(this.OnCancelCommand);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    public DelegateCommand ClosingCommand
    {
        get
        {
            try
            {
                return new DelegateCommand(this.OnClosingCommand);

            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    public bool DisablePreview
    {
        get
        {
            try
            {
                return this.disablePreview;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                // Setting this to true makes the following RefreshPreview clear CanJoinedShapes,
                // which in turn makes both conflict properties read false.
                this.disablePreview = value;
                this.RefreshPreview();
                this.RaisePropertyChanged(() => DisablePreview);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public DelegateCommand ValidateCommand
    {
        get
        {
            try
            {
                return new DelegateCommand(this.OnValidateCommand);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    /// <summary>
    /// Raised with fresh EventArgs; with no subscribers the raise helpers do nothing.
    /// </summary>
    public event EventHandler Ok;

    public event EventHandler Cancel;

    public event EventHandler Refresh;

    public event EventHandler Closing;

    public void Show()
    {
        try
        {
            // A fresh view bound to this instance is built on each call, replacing any earlier
            // reference held in view.
            view = new ScanMaster.CadForms.JoiningToleranceView();
            view.DataContext = this;
            WindowHelper.Show(view);
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    public void Close()
    {
        try
        {
            // Does nothing if Show was never called.
            if (view != null)
            {
                view.Close();
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    public void Initialize(IActionReceiver actionReceiver)
    {
        try
        {
            // Stored first because DoClosing validates the tolerance against MaxJoiningTolerance,
            // which reads the receiver.
            this.actionReceiver = actionReceiver;
            DoClosing();
            // The ExtendOrTrim setter runs DoClosing again, making ExtendAndTrim the closing
            // option; the 0.05 tolerance is written last and, being a plain store write, does not
            // refresh the preview itself.
            ExtendOrTrim = true;
            JoiningTolerance = 0.05f;
        }
        catch (Exception ex) { QPK.D(ex, this, actionReceiver); throw; }
    }

    public ClosingOption ClosingOption
    {
        get
        {
            try
            {
                return closingOption;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                // Bypasses DoClosing and triggers no refresh.
                closingOption = value;
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public CanvasDialogType DialogType
    {
        get
        {
            try
            {
                return CanvasDialogType.JoiningTolerance;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }
    }

    public void Hide()
    {
        try
        {
            view.Hide();
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// May be null; PreInitialize copies the caller's value while the override is off, and
    /// OverrideZValue replaces a null with ROK.esw(100171) when turned on.
    /// </summary>
    public float? ZValue
    {
        get
        {
            try
            {
                return this.GetFromStore<float?>(() => ZValue);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                bool flag = this.SetToStore<float?>(() => ZValue, value);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public bool OverrideZValue
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => OverrideZValue);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            // Declared outside the try so the catch block can pass it along with the exception.
            float? zValue = null;
            try
            {
                this.SetToStore<bool>(() => OverrideZValue, value);
                // Turning the override on mirrors the elevation conflict into the warning and
                // ensures ZValue is non-null; turning it off changes neither.
                if (value)
                {
                    this.ShowZValueNotCommonWarning = this.IsElevationConflicted;
                    zValue = this.ZValue;
                    if (!zValue.HasValue)
                    {
                        this.ZValue = ROK.esw(100171);
                    }
                }
                this.RefreshPreview();
            }
            catch (Exception ex) { QPK.B(ex, this, value, zValue); throw; }
        }
    }

    /// <summary>
    /// Gates both conflict properties and their warnings; RefreshPreview forces it false while
    /// DisablePreview is on.
    /// </summary>
    public bool CanJoinedShapes
    {
        get
        {
            try
            {
                return this.GetFromStore<bool>(() => CanJoinedShapes);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => CanJoinedShapes, value);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    /// <summary>
    /// Like IsLaserPropertiesConflicted, reads false whenever CanJoinedShapes is false.
    /// </summary>
    public bool IsElevationConflicted
    {
        get
        {
            try
            {
                if (!this.CanJoinedShapes)
                {
                    return false;
                }
                return this.GetFromStore<bool>(() => IsElevationConflicted);
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => IsElevationConflicted, value);
                this.RaisePropertyChanged(() => IsElevationConflicted);
                this.RaisePropertyChanged(() => ShowZValueNotCommonWarning);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public bool ShowZValueNotCommonWarning
    {
        get
        {
            try
            {
                if (this.CanJoinedShapes && this.IsElevationConflicted)
                {
                    return this.GetFromStore<bool>(() => ShowZValueNotCommonWarning);
                }
                return false;
            }
            catch (Exception ex) { QPK.A(ex, this); throw; }
        }

        set
        {
            try
            {
                this.SetToStore<bool>(() => ShowZValueNotCommonWarning, value);
                this.RaisePropertyChanged(() => ShowZValueNotCommonWarning);
            }
            catch (Exception ex) { QPK.D(ex, this, value); throw; }
        }
    }

    public void PreInitialize(float? zValue, bool isElevationPropertiesConflicted, LaserProperties laserProperties, bool isLaserPropertiesConflicted, bool canJoinedShapes, bool disablePreview)
    {
        try
        {
            // Written first because the conflict getters read it; DisablePreview is applied only
            // when true, so passing false never clears an earlier true, and applying it sets
            // CanJoinedShapes back to false through RefreshPreview.
            this.CanJoinedShapes = canJoinedShapes;
            if (disablePreview)
            {
                this.DisablePreview = disablePreview;
            }
            this.IsElevationConflicted = isElevationPropertiesConflicted;
            // The Z value and its warning are replaced only while the override is off, so a value
            // chosen under the override survives another PreInitialize call.
            if (!this.OverrideZValue)
            {
                this.ZValue = zValue;
                this.ShowZValueNotCommonWarning = this.IsElevationConflicted;
            }
            this.IsLaserPropertiesConflicted = isLaserPropertiesConflicted;
            // Same rule for laser properties: an active override keeps the current properties and
            // warning untouched.
            if (!this.OverrideLaserProperties)
            {
                this.ShowLaserPropertiesNotCommonWarning = this.IsLaserPropertiesConflicted;
                this.LaserProperties = laserProperties;
            }
        }
        catch (Exception ex) { QPK.D(ex, this, zValue, isElevationPropertiesConflicted, laserProperties, isLaserPropertiesConflicted, canJoinedShapes, disablePreview); throw; }
    }

    /// <summary>
    /// Null input leaves args untouched and changes nothing; an out-of-range value marks args
    /// invalid and is not stored; an in-range one is stored and the preview refreshed. Locals sit
    /// outside the try so the catch can report them.
    /// </summary>
    void ValidateJoinValue(InputValidationArgs<float> args)
    {
        float? value = null;
        float tolerance = 0f;
        bool isValid = false;
        try
        {
            value = args.Value;
            if (value.HasValue)
            {
                tolerance = value.Value;
                isValid = this.ValidateJoinValue(tolerance);
                if (!isValid)
                {
                    args.IsValid = false;
                    return;
                }
                this.JoiningTolerance = tolerance;
                this.RefreshPreview();
            }
        }
        catch (Exception ex) { QPK.C(ex, this, args, value, tolerance, isValid); throw; }
    }

    void RaiseOk()
    {
        try
        {
            if (this.Ok != null)
            {
                this.Ok(this, new EventArgs());
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    void RaiseCancel()
    {
        try
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, new EventArgs());
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    void DoClosing()
    {
        try
        {
            // Precedence is ExtendOrTrim, then InsertLines, then ShiftOneEnd; with ExtendOrTrim
            // and InsertLines both true the option is ExtendAndTrim. If all three are false,
            // closingOption keeps its previous value.
            if (this.ExtendOrTrim)
            {
                this.closingOption = ClosingOption.ExtendAndTrim;
            }
            else if (this.InsertLines)
            {
                this.closingOption = ClosingOption.MakeItDiscontinuous;
            }
            else if (this.ShiftOneEnd)
            {
                this.closingOption = ClosingOption.MakeItContinuous;
            }
            // The preview is refreshed only when the stored tolerance lies within both bounds.
            if (this.ValidateJoinValue(this.JoiningTolerance))
            {
                this.RefreshPreview();
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// Both bounds are inclusive: with a maximum of 10, 0.01 and 10 pass while 0.009 and 10.5 fail.
    /// The minimum is checked first, so a too-small value is rejected without reading
    /// MaxJoiningTolerance.
    /// </summary>
    bool ValidateJoinValue(float value)
    {
        try
        {
            if (value < this.MinJoiningTolerance)
            {
                return false;
            }
            return (value <= this.MaxJoiningTolerance) == true;
        }
        catch (Exception ex) { QPK.D(ex, this, value); throw; }
    }

    void RaiseClosing()
    {
        try
        {
            if (this.Closing != null)
            {
                this.Closing(this, new EventArgs());
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// With preview enabled it raises Refresh when there are subscribers; with preview disabled it
    /// raises nothing and instead sets CanJoinedShapes false, announcing the change explicitly as
    /// other setters here do after SetToStore.
    /// </summary>
    void RefreshPreview()
    {
        try
        {
            if (!this.DisablePreview)
            {
                if (this.Refresh != null)
                {
                    this.Refresh(this, new EventArgs());
                }
            }
            else
            {
                this.CanJoinedShapes = false;
                this.RaisePropertyChanged(() => CanJoinedShapes);
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// Uses the inverse condition of RefreshPreview: Refresh is raised only while DisablePreview is
    /// on.
    /// </summary>
    void RefreshInvaildOptionOption()
    {
        try
        {
            if (DisablePreview && this.Refresh != null)
            {
                this.Refresh(this, new EventArgs());
            }
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// Target of JoinValueChangedCommand; the work is done by
    /// ValidateJoinValue(InputValidationArgs).
    /// </summary>
    void OnJoinValueChanged(InputValidationArgs<float> args)
    {
        try
        {
            this.ValidateJoinValue(args);
        }
        catch (Exception ex) { QPK.D(ex, this, args); throw; }
    }

    void OnOkCommand()
    {
        try
        {
            this.RaiseOk();
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    void OnCancelCommand()
    {
        try
        {
            this.RaiseCancel();
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    void OnClosingCommand()
    {
        try
        {
            this.RaiseClosing();
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }

    /// <summary>
    /// Bound as ValidateCommand; it raises Refresh only when preview is disabled, since
    /// RefreshInvaildOptionOption checks DisablePreview.
    /// </summary>
    void OnValidateCommand()
    {
        try
        {
            this.RefreshInvaildOptionOption();
        }
        catch (Exception ex) { QPK.A(ex, this); throw; }
    }
}
