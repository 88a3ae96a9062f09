/*
 * View-model base for drill pattern property pages. A static factory picks a concrete subclass
 * from the pattern's drilling type, wires in the pattern, its drill shape, a laser page, the page
 * service and the shape page, and then refreshes limits. Getters read the pattern through
 * delegates and give null when there is no pattern. Setters write through delegates between change
 * notices to the page service and then redraw the canvas. Editing depends on both a user feature
 * permission and whether the shape or its layer is locked.
 */
using System;
using System.Linq.Expressions;
using DevComponents.DotNetBar;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using Feature = ScanMasterDesigner.Framework.UsersAndGroups.Feature;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	public abstract class DrillPatternVM : PropertyStoreViewModelBase
	{
		/// <summary>
		/// Used by every setter to announce changes and redraw the canvas. It also supplies the
		/// canvas length limit and the shape document for the lock check, so it must be set before
		/// those are read.
		/// </summary>
		private IShape2DPropertyPageService _shape2DPropertyPageService;

		private DrillShapePropertyPageVM _drillShapePropertyHelper;

		public virtual bool IsPatternType
		{
			get
			{
				return false;
			}
		}

		public virtual string DrillPatternName
		{
			get
			{
				return string.Empty;
			}
		}

		public IShape2DPropertyPageService Shape2DPropertyPageService
		{
			get
			{
				return _shape2DPropertyPageService;
			}
			set
			{
				_shape2DPropertyPageService = value;
			}
		}

		public DrillPattern Pattern
		{
			get
			{
				// Pattern, DrillShape and LaserPropertyPageVM live in the base property store
				// rather than in fields, so setting them goes through SetToStore.
				return GetFromStore(() => Pattern);
			}
			set
			{
				SetToStore(() => Pattern, value);
			}
		}

		public DrillShape DrillShape
		{
			get
			{
				return GetFromStore(() => DrillShape);
			}
			set
			{
				SetToStore(() => DrillShape, value);
			}
		}

		public DrillShapePropertyPageVM DrillShapePropertyHelper
		{
			get
			{
				return _drillShapePropertyHelper;
			}
			set
			{
				_drillShapePropertyHelper = value;
			}
		}

		public virtual bool IsPropertyEditable
		{
			get
			{
				// Both checks must pass. A user without the geometric-property feature gets false
				// even for an unlocked shape, and a locked shape gives false even for a permitted
				// user.
				if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty))
				{
					return IsLockedShapes == false;
				}
				return false;
			}
		}

		public LaserPropertyPageVM LaserPropertyPageVM
		{
			get
			{
				return GetFromStore(() => LaserPropertyPageVM);
			}
			set
			{
				SetToStore(() => LaserPropertyPageVM, value);
			}
		}

		public virtual float AngleMaximumValue
		{
			get
			{
				return 360f;
			}
		}

		public virtual float AngleMinimumValue
		{
			get
			{
				return 359.9f;
			}
		}

		public virtual float LengthMaximumValue
		{
			get
			{
				// Relies on Shape2DPropertyPageService, which CreateAndUpdatePatternVM assigns
				// before it calls UpdateMinMaxLimits.
				return Shape2DPropertyPageService.CanvasMaximumLimit;
			}
		}

		public virtual float LengthMinimumValue
		{
			get
			{
				return 0.001f;
			}
		}

		public DrillPatternExecuteMode? DrillPatternExecutionMode
		{
			get
			{
				// Null when no pattern is set, so a binding can show an empty value.
				return GetEnumPropertyValue<DrillPatternExecuteMode>((DrillPattern pattern) => pattern.DrillPatternExecutionMode);
			}
			set
			{
				// A null value is ignored. The store is updated only after the pattern itself has
				// been written, so the store's change notice follows the real change.
				if (value.HasValue && SetEnumPropertyValue(delegate (DrillPattern pattern, DrillPatternExecuteMode mode)
				{
					pattern.DrillPatternExecutionMode = mode;
				}, value.Value))
				{
					SetToStore(() => DrillPatternExecutionMode, value);
				}
			}
		}

		public bool IsPointByPointExecutionModeApplicable
		{
			get
			{
				// Circle patterns never offer point-by-point mode. Other types follow
				// IsPropertyEditable.
				if (Pattern.DrillingType != DrillPatternType.Circle)
				{
					return IsPropertyEditable;
				}
				return false;
			}
		}

		/// <summary>
		/// Every pattern type shows the every-line text.
		/// </summary>
		public string PointByPointLabelText
		{
			get
			{
				return BarcodeResources.PatterByPatternLineEveryLine;
			}
		}

		private static DrillPatternVM CreatePatternVM(DrillPattern pattern)
		{
			DrillPatternVM drillPatternVM = null;
			// Drilling types not listed here leave the result null, and CreateAndUpdatePatternVM
			// then returns null without wiring anything.
			switch (pattern.DrillingType)
			{
				case DrillPatternType.JumpAndDrill:
					drillPatternVM = new JumpAndDrillPatternVM();
					break;
				case DrillPatternType.PointAndShoot:
					drillPatternVM = new PointAndShootDrillPatternVM();
					break;
				case DrillPatternType.Circle:
					drillPatternVM = new CircleDrillPatternVM();
					break;
				case DrillPatternType.Spiral:
					drillPatternVM = new SpiralPatternVM();
					break;
			}
			return drillPatternVM;
		}

		public static DrillPatternVM CreateAndUpdatePatternVM(DrillPattern pattern, DrillShape drillShape, DrillShapePropertyPageVM drillShapePropertyPage, IShape2DPropertyPageService shape2DPropertyPageService)
		{
			DrillPatternVM drillPatternVM = CreatePatternVM(pattern);
			if (drillPatternVM != null)
			{
				drillPatternVM.Pattern = pattern;
				drillPatternVM.DrillShape = drillShape;
				// Each call builds a new laser page over the drill shape page, using the
				// reverse-mapping preference, and turns its repeat count off.
				drillPatternVM.LaserPropertyPageVM = new LaserPropertyPageVM(drillShapePropertyPage, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
				drillPatternVM.LaserPropertyPageVM.EnableRepeatCount(false);
				drillPatternVM.Shape2DPropertyPageService = shape2DPropertyPageService;
				drillPatternVM.DrillShapePropertyHelper = drillShapePropertyPage;
				// Called last because limit overrides may read the service and the pattern set
				// above.
				drillPatternVM.UpdateMinMaxLimits();
			}
			return drillPatternVM;
		}

		protected bool? GetBoolPropertyValue(Func<DrillPattern, bool> getBoolShapeProperty)
		{
			if (Pattern != null)
			{
				return getBoolShapeProperty(Pattern);
			}
			return default(bool?);
		}

		protected bool SetFloatPropertyValue(Action<DrillPattern, float> setHatchPropertyValue, float value)
		{
			// Notice order is changing, then the write, then changed for this shape, then
			// all-shapes changed, then a redraw. The result is true in every case.
			Shape2DPropertyPageService.OnEachShapePropertyChanging(DrillShape);
			setHatchPropertyValue(Pattern, value);
			Shape2DPropertyPageService.OnEachShapePropertyChanged(DrillShape);
			Shape2DPropertyPageService.OnAllShapePropertyChanged();
			Shape2DPropertyPageService.UpdateCanvas();
			return true;
		}

		/// <summary>
		/// A null value (a mixed selection) changes nothing and gives false; otherwise the same
		/// notices as the other setters.
		/// </summary>
		protected bool SetBoolPropertyValue(Action<DrillPattern, bool> setBoolPropertyValue, bool? value)
		{
			if (!value.HasValue)
			{
				return false;
			}
			// A bool goes through the generic setter, so it gets the same notices and redraw.
			return SetEnumPropertyValue(setBoolPropertyValue, value.Value);
		}

		/// <summary>
		/// Whether a pattern type is a pattern drilling, and the name it is shown under (its
		/// type's name, as the point-and-shoot page compares it). Every drill pattern is a pattern
		/// drilling.
		/// </summary>
		public static Tuple<bool, string> DrillPatternVMInfo(DrillPatternType drillPatternType)
		{
			return Tuple.Create(true, drillPatternType.ToString());
		}

		protected float? GetFloatPropertyValue(Func<DrillPattern, float> getFloatShapeProperty)
		{
			if (Pattern != null)
			{
				return getFloatShapeProperty(Pattern);
			}
			return default(float?);
		}

		protected bool SetEnumPropertyValue<T>(Action<DrillPattern, T> setEnumProperty, T value)
		{
			// For a value type T this check always passes. For a null reference the write and
			// notices are skipped, but the canvas is still redrawn and true is returned.
			if (value != null)
			{
				Shape2DPropertyPageService.OnEachShapePropertyChanging(DrillShape);
				setEnumProperty(Pattern, value);
				Shape2DPropertyPageService.OnEachShapePropertyChanged(DrillShape);
				Shape2DPropertyPageService.OnAllShapePropertyChanged();
			}
			Shape2DPropertyPageService.UpdateCanvas();
			return true;
		}

		protected T? GetEnumPropertyValue<T>(Func<DrillPattern, T> getEnumShapeProperty) where T : struct, IComparable, IFormattable, IConvertible
		{
			if (Pattern != null)
			{
				return getEnumShapeProperty(Pattern);
			}
			return default(T?);
		}

		protected bool SetIntPropertyValue(Action<DrillPattern, int> setHatchPropertyValue, int value)
		{
			Shape2DPropertyPageService.OnEachShapePropertyChanging(DrillShape);
			setHatchPropertyValue(Pattern, value);
			Shape2DPropertyPageService.OnEachShapePropertyChanged(DrillShape);
			Shape2DPropertyPageService.OnAllShapePropertyChanged();
			Shape2DPropertyPageService.UpdateCanvas();
			return true;
		}

		protected int? GetIntPropertyValue(Func<DrillPattern, int> getIntShapeProperty)
		{
			if (Pattern != null)
			{
				return getIntShapeProperty(Pattern);
			}
			return default(int?);
		}

		protected internal bool ValidateAngleProperty(float value)
		{
			// Both bounds are inclusive. With the base limits, 360 passes and 360.5 fails.
			if (value >= AngleMinimumValue && value <= AngleMaximumValue)
			{
				return true;
			}
			return false;
		}

		protected internal bool ValidateLengthProperty(float value)
		{
			// Both bounds are inclusive. 0.001 passes and 0.0009 fails, and the upper bound is the
			// service's canvas limit.
			if (value >= LengthMinimumValue && value <= LengthMaximumValue)
			{
				return true;
			}
			return false;
		}

		public virtual void UpdatePatternVM()
		{
			// Re-reads bound values after the pattern changes elsewhere. Overrides can add their
			// own properties.
			RaisePropertyChanged(() => DrillPatternExecutionMode);
			RaisePropertyChanged(() => IsPointByPointExecutionModeApplicable);
		}

		/// <summary>
		/// Does nothing in the base. Overrides set their own limits once the view-model is wired.
		/// </summary>
		public virtual void UpdateMinMaxLimits()
		{
		}

		private bool IsLockedShapes
		{
			get
			{
				// True when the shape itself is locked or sits in a locked layer of the service's
				// shape document.
				return CanvasUtil.IsShapeIsLockedOrInLockedLayer(DrillShape, Shape2DPropertyPageService.ShapeDocument);
			}
		}
	}
}
