/*
 * Base view model for the property page of one hatch pattern. Factory methods look at a hatch's
 * boundary and at each pattern's style to build the matching derived view model. They give it the
 * pattern, the hatch, the helper and the page service, and fill its laser-profile list before
 * calling Initialize. Getters and setters read and write the wrapped HatchPattern through helpers
 * that take delegates. When per-change undo is on and a page service exists, each write is wrapped
 * in changing and changed notifications, invalidates the hatch's loaded data and redraws the
 * canvas. Changes to the laser-profile choice raise an event so listeners can update error state.
 */
using DevComponents.DotNetBar;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public abstract partial class HatchPatternVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// When true, turning ApplyLaserProfile on also selects the first entry of
        /// LaserProfileList.
        /// </summary>
        private bool mAutoSelectLaserProfile;
        private IShape2DPropertyPageService mShape2DPropertyPageService;
        private HatchPattern mHatchPattern;
        private IxtadorHatch mHatchShape;
        private bool mAddUndoRedoAfterEachPropertyChange;
        private IHatchPatternHelper mHatchPatternHelper;
        /// <summary>
        /// Delegate behind the ApplyLaserProfileErrorStateChange event;
        /// OnApplyLaserProfileErrorStateChange invokes it.
        /// </summary>
        private EventHandler mHatchClosednessChangeEvent;
        public event EventHandler ApplyLaserProfileErrorStateChange
        {
            // Combines the handler without a lock: if another thread replaced the delegate between
            // the read and the CompareExchange, the exchange returns the newer value and the loop
            // retries against it.
            add
            {
                EventHandler initialEventHandler = this.mHatchClosednessChangeEvent;
                EventHandler assumedEventHandler;
                do
                {
                    assumedEventHandler = initialEventHandler;
                    EventHandler newEventHandler = (EventHandler)Delegate.Combine(assumedEventHandler, value);
                    initialEventHandler = System.Threading.Interlocked.CompareExchange(ref this.mHatchClosednessChangeEvent, newEventHandler, assumedEventHandler);
                } while (initialEventHandler != assumedEventHandler);
                
            }
            // Same compare-and-retry loop as add, so concurrent removals and additions do not
            // overwrite each other.
            remove
            {
                EventHandler initialEventHandler = this.mHatchClosednessChangeEvent;
                EventHandler assumedEventHandler;
                do
                {
                    assumedEventHandler = initialEventHandler;
                    EventHandler newEventHandler = (EventHandler)Delegate.Remove(assumedEventHandler, value);
                    initialEventHandler = System.Threading.Interlocked.CompareExchange(ref this.mHatchClosednessChangeEvent, newEventHandler, assumedEventHandler);
                } while (initialEventHandler != assumedEventHandler);
            }
        }

        public virtual bool IsPatternType
        {
            get { return false; }
        }

        public virtual string HatchPatternName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Optional; when null, the Set*PropertyValue helpers write to the pattern with no
        /// notifications or redraw, even if AddUndoRedoAfterEachPropertyChange is true.
        /// </summary>
        public IShape2DPropertyPageService Shape2DPropertyPageService
        {
            get
            {
                return this.mShape2DPropertyPageService;
            }
            set
            {
                this.mShape2DPropertyPageService = value;
            }
        }

        /// <summary>
        /// The wrapped pattern. Every Get*PropertyValue helper returns null while it is unset, and
        /// the setters expect it to be assigned first.
        /// </summary>
        public HatchPattern Pattern
        {
            get
            {
                return this.mHatchPattern;
            }

            set
            {
                this.mHatchPattern = value;
            }
        }

        /// <summary>
        /// The hatch that owns Pattern. The notifying write path passes it to the page service and
        /// invalidates its loaded data after each change.
        /// </summary>
        public IxtadorHatch HatchShape
        {
            get
            {
                return this.mHatchShape;
            }

            set
            {
                this.mHatchShape = value;
            }
        }

        /// <summary>
        /// Selects the write path in the Set*PropertyValue helpers: true (with a service present)
        /// sends per-change notifications and redraws; false writes silently.
        /// </summary>
        public bool AddUndoRedoAfterEachPropertyChange
        {
            get
            {
                return this.mAddUndoRedoAfterEachPropertyChange;
            }
            set
            {
                this.mAddUndoRedoAfterEachPropertyChange = value;
            }
        }

        public IHatchPatternHelper HatchPropertyHelper
        {
            get
            {
                return mHatchPatternHelper;
            }
            set
            {
                mHatchPatternHelper = value;
            }
        }

        /// <summary>
        /// Maps each corner style to its display text; SetupHatchCornerStyles fills it during
        /// CreatePattern.
        /// </summary>
        public Dictionary<HatchCornerStyle, string> HatchCornerStyles
        {
            get
            {
                return this.GetFromStore(() => this.HatchCornerStyles);
            }
            set
            {
                this.SetToStore(() => this.HatchCornerStyles, value);
            }
        }

        public List<string> LaserProfileList
        {
            get
            {
                return GetFromStore(() => LaserProfileList);
            }
            set
            {
                SetToStore(() => LaserProfileList, value);
            }
        }

        /// <summary>
        /// Besides storing the value, this setter writes the name into Pattern and raises the
        /// error-state event, so Pattern must already be set.
        /// </summary>
        public string SelectedLaserProfile
        {
            get
            {
                return GetFromStore(() => SelectedLaserProfile);
            }
            set
            {
                SetToStore(() => SelectedLaserProfile, value);
                this.Pattern.LaserProfileName = value;
                OnApplyLaserProfileErrorStateChange();
            }
        }

        /// <summary>
        /// Reads through GetBoolPropertyValue, so it is null while no Pattern is attached.
        /// </summary>
        public bool? ApplyLaserProfile
        {
            get
            {
                return GetBoolPropertyValue(GetApplyLaserProfile);
            }
            set
            {
                // Property change is raised only for a non-null value, because
                // SetBoolPropertyValue returns false for null.
                if (SetBoolPropertyValue(SetApplyLaserProfile, value))
                    RaisePropertyChanged(() => ApplyLaserProfile);
                // Any value other than true, including null, falls to the else branch and clears
                // the profile name. Example: enabling with AutoSelectLaserProfile on and list
                // ["A"] selects "A" and raises the error-state event twice, once from the
                // SelectedLaserProfile setter and once below.
                if (value == true)
                {
                    if (AutoSelectLaserProfile)
                    {
                        if (LaserProfileList != null && LaserProfileList.Count > 0)
                        {
                            // Selection happens only if the first entry is non-null; later entries
                            // are not searched.
                            if (LaserProfileList[0] != null)
                                SelectedLaserProfile = LaserProfileList[0];
                        }
                    }
                }
                else
                {
                    SelectedLaserProfile = String.Empty;
                    Pattern.LaserProfileName = String.Empty;
                }
                OnApplyLaserProfileErrorStateChange();
            }
        }

        public bool AutoSelectLaserProfile
        {
            set
            {
                mAutoSelectLaserProfile = value;
            }
            get
            {
                return mAutoSelectLaserProfile;
            }
        }

        private bool GetApplyLaserProfile(HatchPattern pattern)
        {
            return pattern.ApplyLaserProfile;
        }

        private void SetApplyLaserProfile(HatchPattern pattern, bool value)
        {
            pattern.ApplyLaserProfile = value;
        }

        /// <summary>
        /// Angle limits for a pattern editor span one full turn each way, from -360 to 360.
        /// </summary>
        public static float HatchPatternAngleMaximumValue
        {
            get
            {
                return 360.0f;
            }
        }

        public static float HatchPatternAngleMinimumValue
        {
            get
            {
                return -360.0f;
            }
        }

        /// <summary>
        /// Offset count limits: from 1 to 500 inclusive.
        /// </summary>
        public static int HatchPatternOffsetCountMinimum
        {
            get
            {
                return 1;
            }
        }

        public static int HatchPatternOffsetCountMaximum
        {
            get
            {
                return 500;
            }
        }

        /// <summary>
        /// Replaces the dictionary rather than adding to it, so calling this again does not hit
        /// duplicate-key errors.
        /// </summary>
        private void SetupHatchCornerStyles()
        {
            this.HatchCornerStyles = new Dictionary<HatchCornerStyle, string>();
            this.HatchCornerStyles.Add(HatchCornerStyle.Sharp, global::A.VPK.HatchOffsetCornerStyleSharp);
            this.HatchCornerStyles.Add(HatchCornerStyle.Smooth, global::A.VPK.HatchOffsetCornerStyleSmooth);
        }

        /// <summary>
        /// Raised from both the SelectedLaserProfile and ApplyLaserProfile setters.
        /// </summary>
        private void OnApplyLaserProfileErrorStateChange()
        {
            if (mHatchClosednessChangeEvent != null)
                mHatchClosednessChangeEvent(this, EventArgs.Empty);
        }   

        /// <summary>
        /// Appends one view model per pattern to the given collection without clearing it. A
        /// pattern whose style has no view model is skipped.
        /// </summary>
        public static void UpdatePatternList(ReadOnlyCollection<HatchPattern> patternList,
            bool addUndoRedoAfterEachPropertyChange,
            IxtadorHatch hatch,
            IHatchPatternHelper hatchPatternHelper,
            IShape2DPropertyPageService shape2DPropertyPageService,
            ObservableCollection<HatchPatternVM> observableHatchPatternVM)
        {
            // The boundary counts as a rectangle only when it has exactly one shape: a polyline
            // whose manipulator type is Rectangle. Two boundary shapes, for example, give false,
            // so line patterns get the plain line editor.
            bool shapeIsRectangle = false;
            ReadOnlyCollection<IxtadorShape> tempShapeList = hatch.BoundaryShapeList;
            if (tempShapeList.Count == 1)
            {
                if (tempShapeList[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    // The cast is reached only after ShapeType is Polyline, so the as-cast is
                    // expected to yield a IxtadorPolyline here.
                    if ((tempShapeList[0] as IxtadorPolyline).Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Rectangle)
                    {
                        shapeIsRectangle = true;
                    }
                }
            }

            foreach (HatchPattern pattern in patternList)
            {
                HatchPatternVM vm = HatchPatternVM.CreatePattern(pattern, shapeIsRectangle, addUndoRedoAfterEachPropertyChange, hatch,
                                                                    hatchPatternHelper, shape2DPropertyPageService);
                if (vm != null)
                    observableHatchPatternVM.Add(vm);
            }
        }

        /// <summary>
        /// Returns null for a style not handled below. Otherwise the new view model is fully set up
        /// before return.
        /// </summary>
        public static HatchPatternVM CreatePattern(HatchPattern pattern,
            bool shapeIsRectangle,
            bool addUndoRedoAfterEachPropertyChange,
            IxtadorHatch hatch,
            IHatchPatternHelper hatchPatternHelper,
            IShape2DPropertyPageService shape2DPropertyPageService)
        {
            HatchPatternVM vm = null;
            HatchingStyle style = pattern.Style;
            switch (style)
            {
                case HatchingStyle.Line:
                    // Only a rectangle's line pattern gets the rectangle-specific editor.
                    if (shapeIsRectangle && pattern is HatchPatternRectLine)
                        vm = new RectLineHatchPatternVM();
                    else
                        vm = new LineHatchPatternVM();
                    break;
                case HatchingStyle.RectLine:
                    vm = new RectLineHatchPatternVM();
                    break;
                case HatchingStyle.Offset:
                    vm = new OffsetHatchPatternVM();
                    break;
                case HatchingStyle.OffsetInOut:
                    vm = new OffsetInOutHatchPatternVM();
                    break;
                case HatchingStyle.Helix:
                    vm = new HelixHatchPatternVM();
                    break;
            }

            if (vm != null)
            {
                // Pattern is assigned first because the SelectedLaserProfile setter below writes
                // into it. Initialize runs last so overrides see every dependency already set.
                vm.Pattern = pattern;
                vm.HatchShape = hatch;
                vm.AddUndoRedoAfterEachPropertyChange = addUndoRedoAfterEachPropertyChange;
                vm.Shape2DPropertyPageService = shape2DPropertyPageService;
                vm.HatchPropertyHelper = hatchPatternHelper;
                // Creates a list if the store has none yet, so the Add below has a target.
                if (vm.LaserProfileList == null)
                    vm.LaserProfileList = new List<string>();
                if (pattern.LaserProfileName != null)
                {
                    // Adds the pattern's current profile name to the list so it can be selected.
                    // Setting SelectedLaserProfile writes the same name back into the pattern and
                    // raises the error-state event.
                    vm.LaserProfileList.Add(pattern.LaserProfileName);
                    vm.SelectedLaserProfile = pattern.LaserProfileName;
                }
                vm.SetupHatchCornerStyles();
                vm.Initialize();
            }
            return vm;
        }
       
        /// <summary>
        /// Hook for derived view models, called once by CreatePattern after all setup.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Passes the delegate this.Pattern and returns its result; returns null instead when no
        /// Pattern is set.
        /// </summary>
        protected bool? GetBoolPropertyValue(Func<HatchPattern, bool> getBoolShapeProperty)
        {
            bool? returnedValue;
            if (this.Pattern != null)
                return getBoolShapeProperty(this.Pattern);
            returnedValue = null;
            return returnedValue;
        }

        /// <summary>
        /// A null value (nothing chosen) changes nothing and gives false; otherwise as the enum
        /// setter.
        /// </summary>
        protected bool SetBoolPropertyValue(Action<HatchPattern, bool> setHatchPropertyValue, bool? value)
        {
            if (!value.HasValue)
                return false;
            // The bool is boxed so the enum helper's write path and notification sequence apply;
            // the lambda unboxes it for the typed setter.
            return SetEnumPropertyValue((pattern, v) => setHatchPropertyValue(pattern, (bool)v), value.Value);
        }

        /// <summary>
        /// Notifying path order: announce the change, write, invalidate the hatch's loaded data so
        /// it is rebuilt from the new value, report per-shape and overall change, then redraw.
        /// Returns true on both paths.
        /// </summary>
        protected bool SetFloatPropertyValue(Action<HatchPattern, float> setHatchPropertyValue, float value)
        {
            if (this.AddUndoRedoAfterEachPropertyChange && Shape2DPropertyPageService != null)
            {
                Shape2DPropertyPageService.OnEachShapePropertyChanging(HatchShape);
                setHatchPropertyValue(this.Pattern, value);
                HatchShape.InvalidateLoadedData();
                Shape2DPropertyPageService.OnEachShapePropertyChanged(HatchShape);
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
                Shape2DPropertyPageService.UpdateCanvas();
            }
            else
            {
                setHatchPropertyValue(this.Pattern, value);
            }
            return true;
        }

        protected float? GetFloatPropertyValue(Func<HatchPattern, float> getFloatShapeProperty)
        {
            float? returnedValue;

            if (this.Pattern != null)
                return getFloatShapeProperty(this.Pattern);
                
            returnedValue = null;
            return returnedValue;
        }

        /// <summary>
        /// A null value writes nothing. On the notifying path the canvas is still redrawn, and true
        /// is returned in every case.
        /// </summary>
        protected bool SetEnumPropertyValue(Action<HatchPattern, Object> setHatchPropertyValue, object value)
        {
            if (this.AddUndoRedoAfterEachPropertyChange && Shape2DPropertyPageService != null)
            {
                if (value != null)
                {
                    Shape2DPropertyPageService.OnEachShapePropertyChanging(HatchShape);
                    setHatchPropertyValue(this.Pattern, value);
                    HatchShape.InvalidateLoadedData();
                    Shape2DPropertyPageService.OnEachShapePropertyChanged(HatchShape);
                    Shape2DPropertyPageService.OnAllShapePropertyChanged();
                }
                Shape2DPropertyPageService.UpdateCanvas();
            }
            else
            {
                if (value != null)
                    setHatchPropertyValue(this.Pattern, value);
            }
            return true;
        }

        /// <summary>
        /// Returns the delegate's result for the current Pattern, or null when none is set.
        /// </summary>
        protected Object GetEnumPropertyValue<T>(Func<HatchPattern, Object> getBoolShapeProperty)
        {
            if (this.Pattern != null)
                return getBoolShapeProperty(this.Pattern);
            return null;
        }

        /// <summary>
        /// Same write path and notification order as SetFloatPropertyValue, for int properties.
        /// </summary>
        protected bool SetIntPropertyValue(Action<HatchPattern, int> setHatchPropertyValue, int value)
        {
            if (this.AddUndoRedoAfterEachPropertyChange && Shape2DPropertyPageService != null)
            {
                Shape2DPropertyPageService.OnEachShapePropertyChanging(HatchShape);
                setHatchPropertyValue(this.Pattern, value);
                HatchShape.InvalidateLoadedData();
                Shape2DPropertyPageService.OnEachShapePropertyChanged(HatchShape);
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
                Shape2DPropertyPageService.UpdateCanvas();
            }
            else
            {
                setHatchPropertyValue(this.Pattern, value);
            }
            return true;
        }
        /// <summary>
        /// Returns null when no Pattern is set; otherwise the value read by the delegate.
        /// </summary>
        protected int? GetIntPropertyValue(Func<HatchPattern, int> getIntShapeProperty)
        {
            int? returnedValue;
            if (this.Pattern != null)
                return getIntShapeProperty(this.Pattern);
            returnedValue = null;
            return returnedValue;
        }
    } 
}
