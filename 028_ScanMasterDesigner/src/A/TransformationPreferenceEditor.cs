/*
 * Backs the transformation page of the preference editor. It copies offset, rotation, inversion
 * and unit values out of ApplicationServices.ApplicationPreference into the inherited property
 * store, lets the view edit them there, and writes them back only when CommitValues is called. The
 * constructor must assign ApplicationServices before LoadValues runs, because every loaded value
 * and every derived bound is read through it. Allowed ranges for offsets and rotation references
 * are derived, not edited: X and Y bounds come from the display maxima divided by the axis
 * factors, Z bounds from the Z margins, all in the current ApplicationUnit.
 * OnApplicationPreferenceChanged keeps those bounds, and the edited lengths while transformation
 * is on, in step with unit and factor changes made elsewhere.
 */
namespace A
{
    using System;
    using System.Linq.Expressions;
    using ScanMasterDesigner;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// Each stored property reaches the store through an expression tree that reads its own getter,
    /// so a property's getter and setter share one key. Every catch block hands the exception and
    /// the relevant values to CBL and then rethrows with a bare throw, which keeps the original
    /// stack trace.
    /// </summary>
    internal class TransformationPreferenceEditor : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        /// <summary>
        /// Raw UnitType value that GetUnitLabel compares against. Only this value selects the
        /// inches label; every other unit type gets the millimetre label.
        /// </summary>
        private const int InchesUnitType = 65536;
        /// <summary>
        /// Source of the ApplicationPreferenceChanged event that drives
        /// OnApplicationPreferenceChanged; within this class it is used only for that subscription.
        /// </summary>
        private IProjectTypePreferenceEditingService editingService;
        /// <summary>
        /// Backing field for ApplicationServices. It is null until the constructor assigns it, and
        /// every preference read or write in this class goes through it.
        /// </summary>
        private IApplicationService applicationService;

        /// <summary>
        /// Neither argument is checked. A null editingService throws at the subscription, and a
        /// null applicationService throws inside LoadValues at its first preference read.
        /// </summary>
        public TransformationPreferenceEditor(IApplicationService applicationService, IProjectTypePreferenceEditingService editingService)
        {
            // Assigned first because LoadValues, called below, reads every value through this
            // service.
            this.ApplicationServices = applicationService;
            this.editingService = editingService;
            // Attached before loading, so this editor follows unit and factor changes from then
            // on.
            this.editingService.ApplicationPreferenceChanged += this.OnApplicationPreferenceChanged;
            // Runs last, once the service is available, filling the store with the preference
            // values and the derived bounds.
            this.LoadValues();
        }

        /// <summary>
        /// Plain pass-through to the applicationService field. Setting it after construction does
        /// not reload anything, so the editor keeps the values LoadValues read from the earlier
        /// service.
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get
            {
                try
                {
                    return this.applicationService;
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.applicationService = value;
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Master switch for the transformation. Storing false resets the edited transform to
        /// neutral values: the three offsets, the angle and both rotation reference coordinates
        /// become 0 and both inversions are cleared. Storing true leaves every other value as it
        /// is, so values zeroed by an earlier false stay zero.
        /// </summary>
        public bool TransformEnabled
        {
            get
            {
                try
                {
                    // Builds the expression () => this.TransformEnabled from the getter's
                    // MethodInfo; the same form is used by every stored property below.
                    return this.GetFromStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_TransformEnabled", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_TransformEnabled", new Type[0])), new ParameterExpression[0]), value);
                    // Runs after the store write and on every false, so the zeroing also happens
                    // when the flag was already false.
                    if (false == value)
                    {
                        this.OffsetX = (float)0;
                        this.OffsetY = (float)0;
                        this.OffsetZ = (float)0;
                        this.RotationAngle = (float)0;
                        this.RotationReferenceX = (float)0;
                        this.RotationReferenceY = (float)0;
                        this.InvertX = (false);
                        this.InvertY = (false);
                    }
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Edited X offset in ApplicationUnit. The setter accepts any value; ValidateValues later
        /// requires it to lie within MinimumOffsetX and MaximumOffsetX inclusive.
        /// </summary>
        public float OffsetX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetX", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Stores the value as given, with no rounding and no range check.
                    this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from UserManager for the transformation preference rule, so a
        /// change of permission shows up on the next read. It does not touch the stored values.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.Transformation);
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Edited Y offset in ApplicationUnit, bounded in ValidateValues by MinimumOffsetY and
        /// MaximumOffsetY.
        /// </summary>
        public float OffsetY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetY", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Edited Z offset. Its bounds come from two separate margins, so unlike X and Y they need
        /// not be mirror images of each other.
        /// </summary>
        public float OffsetZ
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetZ", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_OffsetZ", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stored as entered. No range is derived for it, ValidateValues does not check it, and a
        /// unit change never converts it because it is an angle, not a length.
        /// </summary>
        public float RotationAngle
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationAngle", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationAngle", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// X coordinate of the rotation centre in ApplicationUnit. ValidateValues checks it against
        /// the X offset bounds, and it is converted together with the offsets when the unit changes
        /// while transformation is on.
        /// </summary>
        public float RotationReferenceX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationReferenceX", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationReferenceX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Y coordinate of the rotation centre. It shares the Y offset bounds in ValidateValues and
        /// is converted with the offsets on a unit change.
        /// </summary>
        public float RotationReferenceY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationReferenceY", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_RotationReferenceY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copied to and from the preference unchanged. Apart from loading and direct edits, only
        /// TransformEnabled set to false changes it, clearing it.
        /// </summary>
        public bool InvertX
        {
            get
            {
                try
                {
                    return this.GetFromStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_InvertX", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_InvertX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same handling as InvertX: it is loaded, committed and cleared by TransformEnabled set to
        /// false, and never converted or validated.
        /// </summary>
        public bool InvertY
        {
            get
            {
                try
                {
                    return this.GetFromStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_InvertY", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<bool>(Expression.Lambda<Func<bool>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_InvertY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The getter builds the caption on each read from the localized X offset format and the
        /// unit name from GetUnitLabel, using the current culture. It therefore follows
        /// ApplicationUnit, and it throws while ApplicationUnit is still null.
        /// </summary>
        public string LabelOffsetX
        {
            get
            {
                try
                {
                    return string.Format((IFormatProvider)global::System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Xoffset, new object[1]
                    {
            this.GetUnitLabel()
                    });
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Built on each read like LabelOffsetX, from the Y offset format and the current unit
        /// name.
        /// </summary>
        public string LabelOffsetY
        {
            get
            {
                try
                {
                    return string.Format((IFormatProvider)global::System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Yoffset, new object[1]
                    {
            this.GetUnitLabel()
                    });
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Built on each read from the Z offset format and the current unit name.
        /// </summary>
        public string LabelOffsetZ
        {
            get
            {
                try
                {
                    return string.Format((IFormatProvider)global::System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_Zoffset, new object[1]
                    {
            this.GetUnitLabel()
                    });
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetZ", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Built on each read from the X reference format and the current unit name.
        /// </summary>
        public string LabelRotationReferenceX
        {
            get
            {
                try
                {
                    return string.Format((IFormatProvider)global::System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_XReference, new object[1]
                    {
            this.GetUnitLabel()
                    });
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelRotationReferenceX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Built on each read from the Y reference format and the current unit name.
        /// </summary>
        public string LabelRotationReferenceY
        {
            get
            {
                try
                {
                    return string.Format((IFormatProvider)global::System.Globalization.CultureInfo.CurrentCulture, LocalizingResources.TransformationPreference_YReference, new object[1]
                    {
            this.GetUnitLabel()
                    });
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelRotationReferenceY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Derived lower X bound. Wherever this class assigns it, it is set to the negation of
        /// MaximumOffsetX right after that bound changes.
        /// </summary>
        public float MinimumOffsetX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetX", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Largest allowed X offset in ApplicationUnit, taken as MaxXForDisplay / XFactor in
        /// millimetres. LoadValues recomputes it, as do the XFactor and unit-change branches of
        /// OnApplicationPreferenceChanged.
        /// </summary>
        public float MaximumOffsetX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetX", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetX", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Derived lower Y bound, always set to the negation of MaximumOffsetY right after that
        /// bound changes.
        /// </summary>
        public float MinimumOffsetY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetY", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Largest allowed Y offset, taken as MaxYForDisplay / YFactor in millimetres and converted
        /// into ApplicationUnit.
        /// </summary>
        public float MaximumOffsetY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetY", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetY", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Upper Z bound, converted from ZPlusMarginMM rather than from a display maximum and a
        /// factor.
        /// </summary>
        public float MaximumOffsetZ
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetZ", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MaximumOffsetZ", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Lower Z bound, converted from ZMinusMarginMM on its own, so its sign and size come from
        /// that margin and not from MaximumOffsetZ.
        /// </summary>
        public float MinimumOffsetZ
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetZ", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = this.SetToStore<float>(Expression.Lambda<Func<float>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_MinimumOffsetZ", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unit in which every offset, reference and bound of this editor is expressed.
        /// GetUnitLabel and the caption getters read it, so it must be set before any caption is
        /// read, and LoadValues sets it first.
        /// </summary>
        public global::Ixtador.Framework.Unit ApplicationUnit
        {
            get
            {
                try
                {
                    return this.GetFromStore<global::Ixtador.Framework.Unit>(Expression.Lambda<Func<global::Ixtador.Framework.Unit>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_ApplicationUnit", new Type[0])), new ParameterExpression[0]));
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Announces the three offset captions, whose text embeds the unit name, and
                    // then stores the new unit.
                    this.RaisePropertyChanged<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetX", new Type[0])), new ParameterExpression[0]));
                    this.RaisePropertyChanged<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetY", new Type[0])), new ParameterExpression[0]));
                    this.RaisePropertyChanged<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_LabelOffsetZ", new Type[0])), new ParameterExpression[0]));
                    bool flag = this.SetToStore<global::Ixtador.Framework.Unit>(Expression.Lambda<Func<global::Ixtador.Framework.Unit>>((Expression)Expression.Property((Expression)Expression.Constant((object)this), typeof(TransformationPreferenceEditor).GetMethod("get_ApplicationUnit", new Type[0])), new ParameterExpression[0]), value);
                }
                catch (Exception e)
                {
                    CBL.D(e, this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies every edited value from the preference and derives the bounds. ApplicationUnit
        /// goes first because the bounds are converted into it. TransformEnabled comes before the
        /// offsets, so when it is false, the zeroing done by its setter is then replaced by the
        /// stored offsets that follow.
        /// </summary>
        private void LoadValues()
        {
            global::Ixtador.Framework.Unit unit = null;
            try
            {
                this.ApplicationUnit = this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
                this.TransformEnabled = this.ApplicationServices.ApplicationPreference.TransformEnabled;
                this.OffsetX = this.ApplicationServices.ApplicationPreference.OffsetX;
                this.OffsetY = this.ApplicationServices.ApplicationPreference.OffsetY;
                this.OffsetZ = this.ApplicationServices.ApplicationPreference.OffsetZ;
                this.RotationAngle = this.ApplicationServices.ApplicationPreference.RotationAngle;
                this.RotationReferenceX = this.ApplicationServices.ApplicationPreference.RotationReferenceX;
                this.RotationReferenceY = this.ApplicationServices.ApplicationPreference.RotationReferenceY;
                this.InvertX = this.ApplicationServices.ApplicationPreference.InvertX;
                this.InvertY = this.ApplicationServices.ApplicationPreference.InvertY;
                // The display maxima and Z margins are treated as millimetres, so they are
                // converted from this millimetre unit into ApplicationUnit.
                unit = new global::Ixtador.Framework.Unit(global::Ixtador.Framework.UnitType.Millimeters);
                // Example: with ApplicationUnit in millimetres, MaxXForDisplay 200 and XFactor 2
                // give 100, so X offsets may range from -100 to 100. The division is done in
                // double, so an XFactor of 0 yields infinity, or NaN for 0/0, instead of throwing.
                this.MaximumOffsetX = (float)global::Ixtador.Framework.Unit.ConvertToUnits(unit, this.ApplicationUnit, (double)this.ApplicationServices.ApplicationPreference.MaxXForDisplay / (double)this.ApplicationServices.ApplicationPreference.XFactor);
                this.MinimumOffsetX = -this.MaximumOffsetX;
                // Same derivation for Y: MaxYForDisplay divided by YFactor, converted from
                // millimetres, then mirrored for the lower bound.
                this.MaximumOffsetY = (float)global::Ixtador.Framework.Unit.ConvertToUnits(unit, this.ApplicationUnit, (double)this.ApplicationServices.ApplicationPreference.MaxYForDisplay / (double)this.ApplicationServices.ApplicationPreference.YFactor);
                this.MinimumOffsetY = -this.MaximumOffsetY;
                // The Z bounds convert into the preference's ApplicationDefaultUnit, from which
                // ApplicationUnit was just set, and take the plus and minus margins separately.
                this.MaximumOffsetZ = (float)global::Ixtador.Framework.Unit.ConvertToUnits(unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZPlusMarginMM);
                this.MinimumOffsetZ = (float)global::Ixtador.Framework.Unit.ConvertToUnits(unit, this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit, this.ApplicationServices.ApplicationPreference.ZMinusMarginMM);
            }
            catch (Exception e)
            {
                // The millimetre unit is logged with the exception; it is still null if the
                // failure came before it was created.
                CBL.D(e, this, (object)unit);
                throw;
            }
        }

        /// <summary>
        /// Handles preference changes from the editing service. ChangedPropertyName is matched by
        /// an ordinal, case-sensitive comparison, and names other than ApplicationDefaultUnit,
        /// XFactor and YFactor are ignored. ChangedProperty is cast straight to the expected type,
        /// so it must hold a Unit or a boxed float; a boxed double for a factor throws
        /// InvalidCastException.
        /// </summary>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs args)
        {
            global::Ixtador.Framework.Unit unit = null;
            float xFactor = (float)0;
            float yFactor = (float)0;
            try
            {
                if (string.Compare(args.ChangedPropertyName, "ApplicationDefaultUnit", StringComparison.Ordinal) == 0)
                {
                    unit = (global::Ixtador.Framework.Unit)(object)args.ChangedProperty;
                    // Lengths are converted only while transformation is on. Otherwise only
                    // ApplicationUnit is replaced, and the offsets, references and bounds keep
                    // their numbers.
                    if (this.TransformEnabled)
                    {
                        // Each conversion reads this.ApplicationUnit as the source unit, which is
                        // why the new unit is stored only after all of them. Example: from
                        // millimetres to inches, an OffsetX of 25.4 becomes 1.
                        this.OffsetX = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.OffsetX);
                        this.OffsetY = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.OffsetY);
                        this.OffsetZ = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.OffsetZ);
                        this.RotationReferenceX = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.RotationReferenceX);
                        this.RotationReferenceY = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.RotationReferenceY);
                        // The X and Y bounds are converted from their current values, and each
                        // lower bound is mirrored again afterwards.
                        this.MaximumOffsetX = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.MaximumOffsetX);
                        this.MinimumOffsetX = -this.MaximumOffsetX;
                        this.MaximumOffsetY = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, (double)this.MaximumOffsetY);
                        this.MinimumOffsetY = -this.MaximumOffsetY;
                        // The Z bounds are rebuilt from the preference margins rather than from
                        // their current values, with the old ApplicationUnit passed as the source
                        // unit.
                        this.MaximumOffsetZ = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, this.ApplicationServices.ApplicationPreference.ZPlusMarginMM);
                        this.MinimumOffsetZ = (float)global::Ixtador.Framework.Unit.ConvertToUnits(this.ApplicationUnit, unit, this.ApplicationServices.ApplicationPreference.ZMinusMarginMM);
                    }
                    // Stored last, so the conversions above used the old unit as their source. The
                    // setter also announces the offset captions.
                    this.ApplicationUnit = (global::Ixtador.Framework.Unit)(object)args.ChangedProperty;
                }
                else if (string.Compare(args.ChangedPropertyName, "XFactor", StringComparison.Ordinal) == 0)
                {
                    // Uses the factor carried by the event rather than reading XFactor from the
                    // preference. Offsets are not clamped to the new range here; ValidateValues
                    // reports any that fall outside it.
                    xFactor = (float)(object)args.ChangedProperty;
                    // Example: MaxXForDisplay 300 and a new XFactor of 3 give 100 mm, so with a
                    // millimetre ApplicationUnit the X bounds become -100 and 100.
                    this.MaximumOffsetX = (float)global::Ixtador.Framework.Unit.ConvertToUnits(new global::Ixtador.Framework.Unit(global::Ixtador.Framework.UnitType.Millimeters), this.ApplicationUnit, (double)this.ApplicationServices.ApplicationPreference.MaxXForDisplay / (double)xFactor);
                    this.MinimumOffsetX = -this.MaximumOffsetX;
                }
                else if (string.Compare(args.ChangedPropertyName, "YFactor", StringComparison.Ordinal) == 0)
                {
                    // Y counterpart of the XFactor branch: only the Y bounds are recomputed from
                    // the factor in the event.
                    yFactor = (float)(object)args.ChangedProperty;
                    this.MaximumOffsetY = (float)global::Ixtador.Framework.Unit.ConvertToUnits(new global::Ixtador.Framework.Unit(global::Ixtador.Framework.UnitType.Millimeters), this.ApplicationUnit, (double)this.ApplicationServices.ApplicationPreference.MaxYForDisplay / (double)yFactor);
                    this.MinimumOffsetY = -this.MaximumOffsetY;
                }
            }
            catch (Exception e)
            {
                // The locals start as null and 0, so the logged values show how far the handler
                // got before it failed.
                CBL.F(e, this, (object)sender, (object)args, (object)unit, (object)xFactor, (object)yFactor);
                throw;
            }
        }

        /// <summary>
        /// Returns the localized inches name only when the unit's raw type equals InchesUnitType,
        /// and the millimetre name for every other type. A null ApplicationUnit throws
        /// NullReferenceException at the UnitType read, and that exception is logged and rethrown.
        /// </summary>
        private string GetUnitLabel()
        {
            global::Ixtador.Framework.UnitType unitType = default(global::Ixtador.Framework.UnitType);
            global::Ixtador.Framework.Unit unit = null;
            try
            {
                unit = this.ApplicationUnit;
                unitType = unit.UnitType;
                if ((int)unitType != InchesUnitType)
                    return LocalizingResources.GeneralUnitType_mm;
                return LocalizingResources.GeneralUnitType_Inches;
            }
            catch (Exception e)
            {
                CBL.B(e, this, (object)unitType, (object)unit);
                throw;
            }
        }

        /// <summary>
        /// Category text reported through IProjectTypePreferenceEditor, read from the project
        /// preferences resource on each call.
        /// </summary>
        public string CategoryName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Project;
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes the edited values back to the shared preference, unit first. It does not call
        /// ValidateValues, so a caller that needs range checks must run it first. The derived
        /// bounds are not written; LoadValues recomputes them from the preference.
        /// </summary>
        public void CommitValues()
        {
            try
            {
                this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit = this.ApplicationUnit;
                this.ApplicationServices.ApplicationPreference.TransformEnabled = this.TransformEnabled;
                this.ApplicationServices.ApplicationPreference.OffsetX = this.OffsetX;
                this.ApplicationServices.ApplicationPreference.OffsetY = this.OffsetY;
                this.ApplicationServices.ApplicationPreference.OffsetZ = this.OffsetZ;
                this.ApplicationServices.ApplicationPreference.RotationAngle = this.RotationAngle;
                this.ApplicationServices.ApplicationPreference.RotationReferenceX = this.RotationReferenceX;
                this.ApplicationServices.ApplicationPreference.RotationReferenceY = this.RotationReferenceY;
                this.ApplicationServices.ApplicationPreference.InvertX = this.InvertX;
                this.ApplicationServices.ApplicationPreference.InvertY = this.InvertY;
            }
            catch (Exception e)
            {
                CBL.A(e, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Item text reported through IProjectTypePreferenceEditor, read from the transformation
        /// resource on each call.
        /// </summary>
        public string ItemName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Transformation;
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// True only when each offset lies within its own axis bounds and both rotation reference
        /// coordinates lie within the X and Y offset bounds, all inclusive. RotationAngle and the
        /// inversion flags are not checked. A NaN value or bound fails every comparison and makes
        /// the result false. Example: with X bounds -100 and 100, an OffsetX of 100 passes and
        /// 100.5 fails.
        /// </summary>
        public bool ValidateValues()
        {
            try
            {
                // Each float is widened to double before comparing. The widening is exact, so the
                // results match a plain float comparison.
                if ((double)this.OffsetX >= (double)this.MinimumOffsetX && (double)this.OffsetX <= (double)this.MaximumOffsetX && ((double)this.OffsetY >= (double)this.MinimumOffsetY && (double)this.OffsetY <= (double)this.MaximumOffsetY && ((double)this.OffsetZ >= (double)this.MinimumOffsetZ && (double)this.OffsetZ <= (double)this.MaximumOffsetZ && ((double)this.RotationReferenceX >= (double)this.MinimumOffsetX && (double)this.RotationReferenceX <= (double)this.MaximumOffsetX && (double)this.RotationReferenceY >= (double)this.MinimumOffsetY))))
                    return (double)this.RotationReferenceY <= (double)this.MaximumOffsetY;
                return false;
            }
            catch (Exception e)
            {
                CBL.A(e, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Each read creates a new DataTemplate whose visual tree is a
        /// TransformationPreferenceView, so callers get a fresh template rather than a shared one.
        /// </summary>
        public global::System.Windows.DataTemplate Template
        {
            get
            {
                global::System.Windows.FrameworkElementFactory frameworkElementFactory = null;
                try
                {
                    global::System.Windows.DataTemplate dataTemplate = new global::System.Windows.DataTemplate();
                    frameworkElementFactory = new global::System.Windows.FrameworkElementFactory(typeof(global::ScanMasterDesigner.ApplicationPreferenceControls.View.TransformationPreferenceView));
                    dataTemplate.VisualTree = frameworkElementFactory;
                    return dataTemplate;
                }
                catch (Exception e)
                {
                    // The factory is logged with the exception; it is null if creating it was what
                    // failed.
                    CBL.D(e, this, (object)frameworkElementFactory);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns this editor itself as the view model to use with Template; no separate object is
        /// created.
        /// </summary>
        public object ViewModel
        {
            get
            {
                try
                {
                    return (object)this;
                }
                catch (Exception e)
                {
                    CBL.A(e, (object)this);
                    throw;
                }
            }
        }
    }
}
