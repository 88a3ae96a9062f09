/*
 * Presents the wait-for-input settings of the selected two-dimensional shapes to a property page
 * and writes edits back to them. Each public property passes a per-shape getter or setter from the
 * private region to an inherited helper such as GetFloatPropertyValue or SetFloatPropertyValue. It
 * records the new value with SetToStore only when that helper returns true. The trigger is also
 * exposed as four boolean flags: reading SelectedTrigger sets the flag matching its TriggerValue
 * and announces all four, while turning a flag from false to true writes the matching trigger back
 * through SelectedTrigger. Each property accessor and per-shape method wraps its body so that any
 * exception gets AddErrorData context and is rethrown.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

#endregion

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
/// <summary>
/// Wait For IO Properties that bind to the <see cref="WaitForIOPropertyPage"/> View.
/// This class is the intermediary between the View and the shapes that finally hold the data.
/// </summary>
[DataTemplateView(typeof(WaitForIOPropertyPage))]
internal class WaitForIOProperties : TwoDShapePropertyPageVM
{
#region Fields
    /// <summary>
    /// Pin choices exposed through DinPINSource; the constructor fills it with PinIndex 0 to 34,
    /// each with a PinValue one above its index.
    /// </summary>
    private ObservableCollection<WaitForIOPin> mDinPINSource;
    /// <summary>
    /// Backing flags for the four trigger-mode properties, set either by the SelectedTrigger getter
    /// from the shapes' trigger or by the matching public setter.
    /// </summary>
    private bool mIsEdgeRising;
    private bool mIsEdgeFalling;
    private bool mIsLevelHigh;
    private bool mIsLevelLow;
#endregion Fields

#region Constructors
/// <summary>
/// Builds the 35 pin entries DIN_PIN_0 to DIN_PIN_34 before anything can read DinPINSource; for
/// example, PinIndex 12 has PinName DIN_PIN_12 and PinValue 13. It then raises a change for
/// SelectedTrigger, and when a listener reads that property the getter sets the trigger flag that
/// matches the shapes.
/// </summary>
public WaitForIOProperties(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService service) : base(shapes, service)
{
    // Init the DIN PIN Source List
    mDinPINSource = new ObservableCollection<WaitForIOPin>()
        {
            new WaitForIOPin() {PinIndex = 0, PinName = "DIN_PIN_0", PinValue = 1},
            new WaitForIOPin() {PinIndex = 1, PinName = "DIN_PIN_1", PinValue = 2},
            new WaitForIOPin() {PinIndex = 2, PinName = "DIN_PIN_2", PinValue = 3},
            new WaitForIOPin() {PinIndex = 3, PinName = "DIN_PIN_3", PinValue = 4},
            new WaitForIOPin() {PinIndex = 4, PinName = "DIN_PIN_4", PinValue = 5},
            new WaitForIOPin() {PinIndex = 5, PinName = "DIN_PIN_5", PinValue = 6},
            new WaitForIOPin() {PinIndex = 6, PinName = "DIN_PIN_6", PinValue = 7}, // IC-3
            new WaitForIOPin() {PinIndex = 7, PinName = "DIN_PIN_7", PinValue = 8}, // IC-3
            new WaitForIOPin() {PinIndex = 8, PinName = "DIN_PIN_8", PinValue = 9},
            new WaitForIOPin() {PinIndex = 9, PinName = "DIN_PIN_9", PinValue = 10},  // IC -3 PIN_9
            new WaitForIOPin() {PinIndex = 10, PinName = "DIN_PIN_10", PinValue = 11},  // IC -3 PIN_10
            new WaitForIOPin() {PinIndex = 11, PinName = "DIN_PIN_11", PinValue = 12},  // IC -3 PIN_11
            new WaitForIOPin() {PinIndex = 12, PinName = "DIN_PIN_12", PinValue = 13},  // FMC Bit 0
            new WaitForIOPin() {PinIndex = 13, PinName = "DIN_PIN_13", PinValue = 14},  // IC -3 PIN_13
            new WaitForIOPin() {PinIndex = 14, PinName = "DIN_PIN_14", PinValue = 15},  // IC-3 PIN_14
            new WaitForIOPin() {PinIndex = 15, PinName = "DIN_PIN_15", PinValue = 16},  // FMC Bit 1
            new WaitForIOPin() {PinIndex = 16, PinName = "DIN_PIN_16", PinValue = 17},  // IC-3 PIN_16
            new WaitForIOPin() {PinIndex = 17, PinName = "DIN_PIN_17", PinValue = 18},  // IC-3 PIN_17
            new WaitForIOPin() {PinIndex = 18, PinName = "DIN_PIN_18", PinValue = 19},  // FMC Bit 2
            new WaitForIOPin() {PinIndex = 19, PinName = "DIN_PIN_19", PinValue = 20},  // IC-3 PIN_19
            new WaitForIOPin() {PinIndex = 20, PinName = "DIN_PIN_20", PinValue = 21},  // IC-3 PIN_20
            new WaitForIOPin() {PinIndex = 21, PinName = "DIN_PIN_21", PinValue = 22},
            new WaitForIOPin() {PinIndex = 22, PinName = "DIN_PIN_22", PinValue = 23},  // IC-3 PIN_22
            new WaitForIOPin() {PinIndex = 23, PinName = "DIN_PIN_23", PinValue = 24},  // IC-3 PIN_23
            new WaitForIOPin() {PinIndex = 24, PinName = "DIN_PIN_24", PinValue = 25},
            new WaitForIOPin() {PinIndex = 25, PinName = "DIN_PIN_25", PinValue = 26},  // IC-3 PIN_25
            new WaitForIOPin() {PinIndex = 26, PinName = "DIN_PIN_26", PinValue = 27},  // IC-3 PIN_26
            new WaitForIOPin() {PinIndex = 27, PinName = "DIN_PIN_27", PinValue = 28},  // IC-3 PIN_27
            new WaitForIOPin() {PinIndex = 28, PinName = "DIN_PIN_28", PinValue = 29},  // IC-3 PIN_28
            new WaitForIOPin() {PinIndex = 29, PinName = "DIN_PIN_29", PinValue = 30},  // IC-3 PIN_29
            new WaitForIOPin() {PinIndex = 30, PinName = "DIN_PIN_30", PinValue = 31},  // IC-3 PIN_30
            new WaitForIOPin() {PinIndex = 31, PinName = "DIN_PIN_31", PinValue = 32},  // IC-3 PIN_31
            new WaitForIOPin() {PinIndex = 32, PinName = "DIN_PIN_32", PinValue = 33},  // IC-3 PIN_32
            new WaitForIOPin() {PinIndex = 33, PinName = "DIN_PIN_33", PinValue = 34},  // IC-3 PIN_33
            new WaitForIOPin() {PinIndex = 34, PinName = "DIN_PIN_34", PinValue = 35},  // IC-3 PIN_34
        }
    ;

    // Refresh the trigger selection from the shapes
    RaisePropertyChanged(() => SelectedTrigger);

}
#endregion Constructors

#region Properties
/// <summary>
/// Debounce time of the selected shapes, read through GetDebounceTime and written through
/// SetDebounceTime.
/// </summary>
public float? DebounceTime
{
    get
    {
        try
        {
            return GetFloatPropertyValue(GetDebounceTime);
        }
        catch (Exception z)
        {
            // AddErrorData attaches this instance to the exception, and the bare throw rethrows it
            // with its original stack trace kept.
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // value.Value is read without a HasValue check, so assigning null throws
            // InvalidOperationException, which the catch annotates and rethrows. No range is
            // applied here, unlike DotDuration.
            if (SetFloatPropertyValue(SetDebounceTime, value.Value))
            {
                // SetToStore runs only after the helper returns true, so a write it rejects is not
                // recorded.
                this.SetToStore(() => DebounceTime, value);
            }
        }
        catch (Exception z)
        {
            // The incoming value is attached as well, so a failing write can be traced back to its
            // input.
            z.AddErrorData(this, value);
            throw;
        }
    }
}

/// <summary>
/// Same pattern as DebounceTime, backed by each shape's WaitTime through GetWaitTime and
/// SetWaitTime.
/// </summary>
public float? WaitTime
{
    get
    {
        try
        {
            return GetFloatPropertyValue(GetWaitTime);
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // As with DebounceTime, a null value throws here before any shape is touched.
            if (SetFloatPropertyValue(SetWaitTime, value.Value))
            {
                this.SetToStore(() => WaitTime, value);
            }
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

/// <summary>
/// Trigger of the selected shapes. Besides returning it, the getter syncs the four flag properties,
/// so any read of this property refreshes their bindings.
/// </summary>
public WaitForIOTrigger SelectedTrigger
{
    get
    {
        // Both locals are declared before the try so the catch can attach whatever was read before
        // a failure.
        WaitForIOTrigger trigger = default(WaitForIOTrigger);
        int value = default;
        try
        {
            trigger = GetWaitForIOTriggerPropertyValue(GetWaitTrigger);
            value = trigger.TriggerValue;
            // TriggerValue picks the flag: 0 Level_Low, 1 Level_High, 2 Edge_Rising, 3
            // Edge_Falling, and any other value sets no flag. These numbers must stay equal to the
            // TriggerValue each flag setter writes.
            switch (value)
            {
                case 0:
                    mIsLevelLow = true;
                    break;

                case 1:
                    IsLevelHigh = true;
                    break;

                case 2:
                    mIsEdgeRising = true;
                    break;

                case 3:
                    mIsEdgeFalling = true;
                    break;
            }

            // All four flags are announced even though at most one was set in this call, so every
            // bound flag is read again.
            RaisePropertyChanged(() => IsLevelLow);
            RaisePropertyChanged(() => IsLevelHigh);
            RaisePropertyChanged(() => IsEdgeRising);
            RaisePropertyChanged(() => IsEdgeFalling);

            return trigger;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, trigger, value);
            throw;
        }
    }
    set
    {
        try
        {
            // WaitTrigger is a method group with two overloads; the compiler picks the
            // WaitForIOTrigger one from the delegate type this helper expects.
            if (SetWaitForIOTriggerPropertyValue(WaitTrigger, value))
            {
                this.SetToStore(() => SelectedTrigger, value);
            }
            
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

/// <summary>
/// Input pin chosen for the selected shapes, read per shape through GetPinNumber.
/// </summary>
public WaitForIOPin SelectedPinSource
{
    get
    {
        try
        {
            return GetWaitForIOPinPropertyValue(GetPinNumber);
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // Here the same WaitTrigger name resolves to the WaitForIOPin overload, which sets
            // SelectedPin on each shape rather than its trigger.
            if (SetWaitForIOPinPropertyValue(WaitTrigger, value))
            {
                this.SetToStore(() => SelectedPinSource, value);
            }
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

/// <summary>
/// One of the four trigger-mode flags. The getter returns only the cached field, which reflects the
/// shapes once the SelectedTrigger getter has run.
/// </summary>
public bool IsLevelLow
{
    get
    {
        try
        {
            return mIsLevelLow;
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // Only a false-to-true change writes a trigger to the shapes. Setting true again, or
            // setting false, just stores the flag, so clearing a flag never changes the shapes'
            // trigger.
            if ((this.mIsLevelLow == false) && (value == true))
            {
                mIsLevelLow = value;
                // Index, name and value 0 match case 0 of the SelectedTrigger getter.
                SelectedTrigger = new WaitForIOTrigger()
                        {TriggerIndex = 0, TriggerName = "Level_Low", TriggerValue = 0};
            }
            else
            {
                mIsLevelLow = value;
            }
            // Raised on every assignment, including when the value did not change.
            RaisePropertyChanged("IsLevelLow");
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

public bool IsLevelHigh
{
    get
    {
        try
        {
            return mIsLevelHigh;
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // Same false-to-true rule as IsLevelLow.
            if ((this.mIsLevelHigh == false) && (value == true))
            {
                mIsLevelHigh = value;
                // TriggerValue 1 matches case 1 of the SelectedTrigger getter.
                SelectedTrigger = new WaitForIOTrigger()
                        { TriggerIndex = 1, TriggerName = "Level_High", TriggerValue = 1 };
            }
            else
            {
                mIsLevelHigh = value;
            }
            RaisePropertyChanged("IsLevelHigh");
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

public bool IsEdgeRising
{
    get
    {
        try
        {
            return mIsEdgeRising;
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // Same false-to-true rule as IsLevelLow.
            if ((this.mIsEdgeRising == false) && (value == true))
            {
                mIsEdgeRising = value;
                // TriggerValue 2 matches case 2 of the SelectedTrigger getter.
                SelectedTrigger = new WaitForIOTrigger()
                        { TriggerIndex = 2, TriggerName = "Edge_Rising", TriggerValue = 2 };
            }
            else
            {
                mIsEdgeRising = value;
            }
            RaisePropertyChanged("IsEdgeRising");
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

public bool IsEdgeFalling
{
    get
    {
        try
        {
            return mIsEdgeFalling;
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // Same false-to-true rule as IsLevelLow.
            if ((this.mIsEdgeFalling == false) && (value == true))
            {
                mIsEdgeFalling = value;
                // TriggerValue 3 matches case 3 of the SelectedTrigger getter.
                SelectedTrigger = new WaitForIOTrigger()
                        { TriggerIndex = 3, TriggerName = "Edge_Falling", TriggerValue = 3 };
            }
            else
            {
                mIsEdgeFalling = value;
            }
            RaisePropertyChanged("IsEdgeFalling");
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

/// <summary>
/// Pin list for the pin selector. The getter returns the instance built in the constructor unless
/// the setter has replaced it.
/// </summary>
public ObservableCollection<WaitForIOPin> DinPINSource
{

    get
    {
        try
        {
            return mDinPINSource;
        }
        catch (Exception z)
        {
            z.AddErrorData(this);
            throw;
        }
    }
    set
    {
        try
        {
            // The new collection is stored as it is; no property change is raised here.
            mDinPINSource = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, value);
            throw;
        }
    }
}

    /// <summary>
    /// Dot duration of the selected shapes, kept on each shape as an int extender property named by
    /// DotDurationMSName, so values pass through float and int conversions.
    /// </summary>
    public float? DotDuration
    {

        get
        {
            try
            {
                return GetFloatPropertyValue(GetDotDuration);
            }
            catch (Exception e)
            {
                e.AddErrorData(this);
                throw;
            }
        }
        set
        {
            try
            {
                // Null values, values below DotDurationMinimum and values above DotDurationMaximum
                // are dropped silently: nothing reaches the shapes, nothing is stored and no
                // exception is raised. Both bounds are inclusive.
                if (value.HasValue)
                {
                    if (value >= DotDurationMinimum)
                    {
                        if (value <= DotDurationMaximum)
                        {
                            // A value inside the range is still truncated to int by
                            // SetDotDuration, so 2.9 is stored on the shapes as 2 while SetToStore
                            // records 2.9.
                            if (SetFloatPropertyValue(SetDotDuration, value.Value))
                            {
                                this.SetToStore(() => DotDuration, value);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.AddErrorData(this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// X position of the selected shapes. The setter drops null and any value
    /// ValidateLocationProperty rejects, without raising an error.
    /// </summary>
    public float? LocationX
    {
        get
        {
            try
            {
                return GetFloatPropertyValue(GetLocationX);
            }
            catch (Exception e)
            {
                e.AddErrorData(this);
                throw;
            }
        }
        set
        {
            try
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetLocationX, value.Value))
                        {
                            this.SetToStore(() => LocationX, value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.AddErrorData(this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Same gating as LocationX, for the Y coordinate.
    /// </summary>
    public float? LocationY
    {
        get
        {
            try
            {
                return GetFloatPropertyValue(GetLocationY);
            }
            catch (Exception z)
            {
                z.AddErrorData(this);
                throw;
            }
        }
        set
        {
            try
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetLocationY, value.Value))
                        {
                            this.SetToStore(() => LocationY, value);
                        }
                    }
                }
            }
            catch (Exception z)
            {
                z.AddErrorData(this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Same gating as LocationX, for the Z coordinate.
    /// </summary>
    public float? LocationZ
    {

        get
        {
            try
            {
                return GetFloatPropertyValue(GetLocationZ);
            }
            catch (Exception z)
            {
                z.AddErrorData(this);
                throw;
            }
        }
        set
        {
            try
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetLocationZ, value.Value))
                        {
                            this.SetToStore(() => LocationZ, value);
                        }
                    }
                }
            }
            catch (Exception z)
            {
                z.AddErrorData(this, value);
                throw;
            }
        }
    }
#endregion // Properties

#region MPC Properties
    private float GetDotDuration(IxtadorShape shape)
    {
        try
        {
            // Reads the extender property as int and widens it to float, so a stored 3 comes back
            // as 3.0.
            return shape.Extender.GetProperty<int>(DotDurationMSName);
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }
    }

    private void SetDotDuration(IxtadorShape shape, float value)
    {
        try
        {
            // The int cast truncates toward zero, so 1.7 becomes 1 and -1.7 becomes -1.
            shape.Extender.SetProperty(DotDurationMSName, (int)value);
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }
#endregion

#region Private Methods

    /// <summary>
    /// From here down, each method works on a single shape and is passed as a delegate to the
    /// inherited property helpers.
    /// </summary>
    private WaitForIOPin GetPinNumber(IxtadorShape shape)
    {
        try
        {
            // The as cast yields null for a shape that is not a IxtadorWaitForIO. The member access
            // then throws NullReferenceException, which the catch annotates and rethrows.
            return (shape as IxtadorWaitForIO).SelectedPin;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }
    }

    private WaitForIOTrigger GetWaitTrigger(IxtadorShape shape)
    {
        try
        {
            // The as-cast pattern described in GetPinNumber applies to every per-shape method
            // below: a shape of another type throws inside the try.
            return (shape as IxtadorWaitForIO).SelectedTrigger;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }
    }

    private float GetWaitTime(IxtadorShape shape)
    {
        try
        {
            return (shape as IxtadorWaitForIO).WaitTime;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }
    }

    private float GetDebounceTime(IxtadorShape shape)
    {
        try    
        {
            return (shape as IxtadorWaitForIO).DebounceTime;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }    
    }

    /// <summary>
    /// Mandatory for the <see cref="SelectedPinSource"/> property to update the <see cref="shape"/>
    /// with the <paramref name="value"/> property.
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="value"></param>
    /// 
    private void WaitTrigger(IxtadorShape shape, WaitForIOPin value)
    {
        // This overload takes a WaitForIOPin and writes SelectedPin. SelectedPinSource reaches it
        // because its helper's delegate takes a pin.
        try
        {
            (shape as IxtadorWaitForIO).SelectedPin = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }

    /// <summary>
    /// Mandatory for the <see cref="SelectedTrigger"/> property to update the <see cref="shape"/>
    /// with the <paramref name="value"/> property.
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="value"></param>
    /// 
    private void WaitTrigger(IxtadorShape shape, WaitForIOTrigger value)
    {
        // This overload takes a WaitForIOTrigger and writes SelectedTrigger on the shape; it is
        // the one the SelectedTrigger setter binds to.
        try
        {
            (shape as IxtadorWaitForIO).SelectedTrigger = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }
    /// <summary>
    /// Mandatory for the <see cref="WaitTime"/> property, to update the <see cref="shape"/>
    /// with the <paramref name="value"/> property.
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="value"></param>
    /// 
    private void SetWaitTime(IxtadorShape shape, float value)
    {
        // Stores the float unchanged, unlike SetDotDuration, which truncates to int.
        try
        {
            (shape as IxtadorWaitForIO).WaitTime = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }

    /// <summary>
    /// Mandatory for the <see cref="DebounceTime"/> property, to update the <see cref="shape"/>
    /// with the <paramref name="value"/> property.
    /// </summary>
    /// <param name="shape"></param>
    /// <param name="value"></param>
    /// 
    private void SetDebounceTime(IxtadorShape shape, float value)
    {
        // Stores the float unchanged on the shape's DebounceTime.
        try
        {
            (shape as IxtadorWaitForIO).DebounceTime = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }

    private float GetLocationX(IxtadorShape shape)
    {
        try
        {
            // The coordinate accessors read and write the shape's own X, Y and Z members directly,
            // not the extender used for the dot duration.
            return (shape as IxtadorWaitForIO).X;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }    
    }
    private void SetLocationX(IxtadorShape shape, float value)
    {
        // Writes X as given; any range check has already happened in ValidateLocationProperty
        // inside the LocationX setter.
        try
        {
            (shape as IxtadorWaitForIO).X = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }

    private float GetLocationY(IxtadorShape shape)
    {
        try
        {
            return (shape as IxtadorWaitForIO).Y;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }    
    }
    private void SetLocationY(IxtadorShape shape, float value)
    {
        // Writes Y as given, after the LocationY setter's validation.
        try
        {
            (shape as IxtadorWaitForIO).Y = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }

    private float GetLocationZ(IxtadorShape shape)
    {
        try
        {
            return (shape as IxtadorWaitForIO).Z;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape);
            throw;
        }    
    }
    private void SetLocationZ(IxtadorShape shape, float value)
    {
        // Writes Z as given, after the LocationZ setter's validation.
        try
        {
            (shape as IxtadorWaitForIO).Z = value;
        }
        catch (Exception z)
        {
            z.AddErrorData(this, shape, value);
            throw;
        }
    }
#endregion
}
}
