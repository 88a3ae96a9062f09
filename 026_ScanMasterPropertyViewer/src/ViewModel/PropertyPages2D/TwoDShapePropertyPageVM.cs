/*
 * Backs a property page for one or more selected 2D shapes. Each bound property reads a value
 * through a getter delegate applied to every shape in ShapeList, and it shows that value only when
 * all shapes agree; otherwise it returns null. Writes go through set helpers. For each shape they
 * wrap the change in the service's changing and changed notifications (sent to the parent shape
 * when there is one) and can keep the shape's base point in place. Then they signal the whole
 * batch and redraw the canvas. Limits come from constants or from the service's canvas limit, and
 * editability depends on the user's feature permission and on the lock state of the selected
 * shapes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Util;
using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.Windows;
using System.Windows.Controls;
using DevComponents.DotNetBar;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// ViewModel from PropetyPageVM for Models | PropertyPageVM接続Models用のViewModel
    /// </summary>
    public class TwoDShapePropertyPageVM : PropertyStoreViewModelBase
    {
        #region 0. Fields and Properties Area | フィールドとプロパティエリア

        /// <summary>
        /// Service that supplies the shape document, canvas limits, editing mode, serial number
        /// services and change notifications. Every limit and get/set helper below reads it, so it
        /// must be set before any of them runs.
        /// </summary>
        private IShape2DPropertyPageService shape2DPropertyPageService;

        /// <summary>
        /// ShapeList is stored through the base property store, while the service goes into the
        /// plain backing field.
        /// </summary>
        public TwoDShapePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeVMList, IShape2DPropertyPageService model2DServices)
        {
            ShapeList = shapeVMList;
            Shape2DPropertyPageService = model2DServices;
        }

        public IShape2DPropertyPageService Shape2DPropertyPageService
        {
            get { return shape2DPropertyPageService; }
            set { shape2DPropertyPageService = value; }
        }

        public static string DotDurationMSName
        {
            get { return ExtendedPropertyNames.DotDurationName; }
        }

        public static string ElevationName
        {
            get { return "<ElevationName>"; }
        }

        public static string MaximumSegmentationErrorName
        {
            get { return "<MaximumSegmentationErrorName>"; }
        }

        /// <summary>
        /// Selected shapes that the page edits. The list is kept in the base property store, and
        /// only this class can replace it.
        /// </summary>
        public ObservableCollection<Shape2DViewModel> ShapeList
        {
            get { return GetFromStore(() => ShapeList); }
            private set { SetToStore(() => ShapeList, value); }
        }

        /// <summary>
        /// Location bounds are symmetric around zero. With a canvas limit of 300, the accepted
        /// range is -300 to 300, inclusive, as checked by ValidateLocationProperty.
        /// </summary>
        public virtual float LocationMinimumValue
        {
            get { return -Shape2DPropertyPageService.CanvasMaximumLimit; }
        }

        public virtual float LocationMaximumValue
        {
            get { return Shape2DPropertyPageService.CanvasMaximumLimit; }
        }

        /// <summary>
        /// Row and column counts are bounded to 1 through 1000. These limits are virtual, so a
        /// derived page can change them.
        /// </summary>
        public virtual float RowCountMaximumValue
        {
            get { return 1000.0f; }
        }

        public virtual float RowCountMinimumValue
        {
            get { return 1.0f; }
        }

        public virtual float ColumnCountMaximumValue
        {
            get { return 1000.0f; }
        }

        public virtual float ColumnCountMinimumValue
        {
            get { return 1.0f; }
        }

        /// <summary>
        /// Angles accept one full turn either way, -360 to 360, checked inclusively by
        /// ValidateAngleProperty.
        /// </summary>
        public virtual float AngleMaximumValue
        {
            get { return 360.0f; }
        }

        public virtual float AngleMinimumValue
        {
            get { return -360.0f; }
        }

        /// <summary>
        /// Italic slant has a narrower range of -45 to 45.
        /// </summary>
        public virtual float ItalicAngleMaximumValue
        {
            get { return 45.0f; }
        }

        public virtual float ItalicAngleMinimumValue
        {
            get { return -45.0f; }
        }

        /// <summary>
        /// DPI range is 1 to 10000, checked inclusively by ValidateDpiProperty.
        /// </summary>
        public virtual float DpiMaximumValue
        {
            get { return 10000.0f; }
        }

        public virtual float DpiMinimumValue
        {
            get { return 1.0f; }
        }

        /// <summary>
        /// Lengths use the canvas limit as their upper bound, with a floor of 0 from
        /// LengthMinimumValue. RatioMinorMajorMaximum reuses this value.
        /// </summary>
        public virtual float LengthMaximumValue
        {
            get { return Shape2DPropertyPageService.CanvasMaximumLimit; }
        }

        /// <summary>
        /// True only when the user holds the geometric-property permission and no selected shape is
        /// locked or lies in a locked layer. The lock check walks the whole selection each time
        /// this is read.
        /// </summary>
        public virtual bool IsPropertyEditable
        {
            get
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty))
                {
                    return IsLockedShapes == false;
                }
                return false;
            }
        }

        public virtual float LengthMinimumValue
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Scroll bars appear only when needed; the property is virtual for derived pages.
        /// </summary>
        public virtual ScrollBarVisibility IsAutoScrollNeed
        {
            get { return ScrollBarVisibility.Auto; }
        }

        /// <summary>
        /// Scales with the canvas: a limit of 500 gives a minimum barcode width or height of 0.5.
        /// </summary>
        public virtual float BarcodeWidthHeightMinimumValue
        {
            get { return Shape2DPropertyPageService.CanvasMaximumLimit / 1000.0f; }
        }

        /// <summary>
        /// Line-gap bounds depend on the document unit and the device scale factor. They are
        /// recomputed on every read, so they follow changes to either.
        /// </summary>
        public virtual float HatchPatternLineGapMinimumValueForBarcode
        {
            get { return BarcodePropertyUtil.GetMinimumLineGapValue(Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.DeviceScaleFactor); }
        }

        public virtual float HatchPatternLineGapMaximumValueForBarcode
        {
            get { return BarcodePropertyUtil.GetMaximumLineGapValue(Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.DeviceScaleFactor); }
        }

        /// <summary>
        /// Dot duration is bounded from 0 to 1000.
        /// </summary>
        public virtual float DotDurationMaximum
        {
            get { return 1000.0f; }
        }

        public virtual float DotDurationMinimum
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Same permission-and-lock rule as IsPropertyEditable. Because it is a separate virtual
        /// property, it can be overridden apart from it.
        /// </summary>
        public virtual bool IsTextShapeTextEditable
        {
            get
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty))
                {
                    return IsLockedShapes == false;
                }
                return false;
            }
        }

        /// <summary>
        /// Same permission-and-lock rule again, for the dynamic name field.
        /// </summary>
        public virtual bool IsDynamicNamePropertyEditable
        {
            get
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty))
                {
                    return IsLockedShapes == false;
                }
                return false;
            }
        }

        /// <summary>
        /// The minor-to-major ratio ranges from 0 up to LengthMaximumValue, which is the canvas
        /// limit.
        /// </summary>
        public virtual float RatioMinorMajorMaximum
        {
            get { return LengthMaximumValue; }
        }

        public virtual float RatioMinorMajorMinimum
        {
            get { return 0.0f; }
        }

        /// <summary>
        /// Adds one more condition to IsPropertyEditable: no selected shape may have a
        /// cutter-compensated or lead-in/lead-out parent. Permission and locks are checked first,
        /// so the parent scan runs only when they pass.
        /// </summary>
        public bool IsPropertyEditableAccodingToParentShape
        {
            get
            {
                if (IsPropertyEditable)
                {
                    return IsCCOrLiloShapeExistAsParentShape() == false;
                }
                return false;
            }
        }

        /// <summary>
        /// Exposes the instance itself as a property value.
        /// </summary>
        public TwoDShapePropertyPageVM PropertyPageVM
        {
            get { return this; }
        }

        /// <summary>
        /// Reads the reference position style shared by all selected shapes, or null when they
        /// differ or nothing is selected. The setter ignores null and unchanged values. Otherwise
        /// it applies the style to every shape without preserving the base point, and on success it
        /// records the value in the store and calls the reference-position hook.
        /// </summary>
        public Nullable<ReferencePositionStyle> ReferencePositionType
        {
            get { return GetEnumPropertyValue<ReferencePositionStyle>(GetReferencePositionStyle); }
            set
            {
                if (value.HasValue && ReferencePositionType != value)
                {
                    if (SetEnumPropertyValue<ReferencePositionStyle>(SetReferencePositionStyle, value.Value, false))
                    {
                        SetToStore(() => ReferencePositionType, value);
                        UpdatePropertyPageUIAccoringToReferencePositionChange();
                    }
                }
            }
        }

        /// <summary>
        /// X of the shared base point, or null when the shapes differ. A new value outside the
        /// location range is dropped silently. Otherwise each shape is moved horizontally so its
        /// base point lands on the value: base X 3 and value 10 move the shape by 7. The getter
        /// always recomputes from the shapes rather than reading the stored value.
        /// </summary>
        public Nullable<float> ReferenceLoactionX
        {
            get { return GetFloatPropertyValue(GetBasePointX); }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetBasePointX, value.Value, false))
                        {
                            SetToStore(() => ReferenceLoactionX, value);
                            UpdatePropertyPageUIAccoringToReferencePositionChange();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of ReferenceLoactionX, with the same range check and the same hook.
        /// </summary>
        public Nullable<float> ReferenceLoactionY
        {
            get { return GetFloatPropertyValue(GetBasePointY); }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetBasePointY, value.Value, false))
                        {
                            SetToStore(() => ReferenceLoactionY, value);
                            UpdatePropertyPageUIAccoringToReferencePositionChange();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visibility flags for the reference-point fields, virtual so a derived page can change
        /// them.
        /// </summary>
        public virtual bool IsReferencePointXYValuesVisible
        {
            get { return true; }
        }

        public virtual bool IsBaseLineReferencePositionVisible
        {
            get { return false; }
        }

        /// <summary>
        /// True as soon as one selected shape is locked or lies in a locked layer; an empty
        /// selection gives false. One index searcher over the shape document is built per read and
        /// shared by all the checks.
        /// </summary>
        protected internal bool IsLockedShapes
        {
            get
            {
                var isLocked = false;
                var indexSearcher = new ShapeCompositeIndexSearcher(Shape2DPropertyPageService.ShapeDocument);
                foreach (var shapeVM in ShapeList)
                {
                    isLocked = CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapeVM.Shape, Shape2DPropertyPageService.ShapeDocument, indexSearcher);
                    if (isLocked)
                    {
                        break;
                    }
                }
                return isLocked;
            }
        }

        #endregion

        #region 1. Methods Area | 方法エリア

        #region 1-1. Method | 方法

        #region 1-1-1. Public Method | 公開された方法

        #endregion

        #region 1-1-2. Protected Internal Method | プロパティ データを処理

        /// <summary>
        /// Inclusive range check against the location bounds. Both reference location setters use
        /// it before any shape is touched.
        /// </summary>
        protected internal bool ValidateLocationProperty(float value)
        {
            return (value >= LocationMinimumValue) && (value <= LocationMaximumValue);
        }

        /// <summary>
        /// These validators are inclusive checks against the matching virtual limits, so overriding
        /// a limit changes what they accept.
        /// </summary>
        protected internal bool ValidateDpiProperty(float value)
        {
            return (value >= DpiMinimumValue) && (value <= DpiMaximumValue);
        }

        protected internal bool ValidateAngleProperty(float value)
        {
            return (value >= AngleMinimumValue) && (value <= AngleMaximumValue);
        }

        protected internal bool ValidateLengthProperty(float value)
        {
            return (value >= LengthMinimumValue) && (value <= LengthMaximumValue);
        }

        /// <summary>
        /// Returns the value shared by all selected shapes, or null when the selection is empty or
        /// any shape differs. The first shape's value is the reference, and the scan stops at the
        /// first mismatch: values 4, 4, 5 give null after the third getter call.
        /// </summary>
        protected internal Nullable<int> GetIntPropertyValue(Func<IxtadorShape, int> getIntShapeProperty)
        {
            var value = 0;
            Shape2DViewModel shapeVM;
            int? returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getIntShapeProperty(ShapeList[0].Shape);
                for (var i = 1; i < ShapeList.Count; i++)
                {
                    shapeVM = ShapeList[i];
                    if (value != getIntShapeProperty(shapeVM.Shape))
                    {
                        returnValue = null;
                        return returnValue;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Applies one int to every selected shape. A shape with a parent is set directly, but its
        /// notifications go to the parent, and the parent's derived data is invalidated before its
        /// changed event. A top-level shape notifies for itself. OnAllShapePropertyChanged fires
        /// once after the loop and only for a non-empty list, while the canvas is redrawn even when
        /// the list is empty. The result is always true.
        /// </summary>
        protected internal bool SetIntPropertyValue(Action<IxtadorShape, int> setIntProperty, int value, bool preserveReferencePosition)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        SetShapePropertyValue(setIntProperty, shapeVM.Shape, value, preserveReferencePosition);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        SetShapePropertyValue(setIntProperty, shapeVM.Shape, value, preserveReferencePosition);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Float version of the shared-value read. The comparison is exact, so 1.0 and 1.0000001
        /// count as different and give null. NoOptimization keeps the JIT from optimizing this
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected internal Nullable<float> GetFloatPropertyValue(Func<IxtadorShape, float> getFloatShapeProperty)
        {
            var value = 0.0f;
            Shape2DViewModel shapeVM;
            float? returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getFloatShapeProperty(ShapeList[0].Shape);
                var count = ShapeList.Count;
                var shapelist = ShapeList;
                var i = 1;
                while (i < count)
                {
                    shapeVM = shapelist[i];
                    if (value != getFloatShapeProperty(shapeVM.Shape))
                    {
                        returnValue = null;
                        return returnValue;
                    }
                    i++;
                }
            }
            return value;
        }

        /// <summary>
        /// Shared read for nullable floats, where null counts as disagreement rather than as a
        /// value. A null from the first shape returns null without checking the rest, and any later
        /// null or differing value also gives null. For example, 2, 2, null gives null, while 2, 2,
        /// 2 gives 2.
        /// </summary>
        protected internal Nullable<float> GetNullableFloatPropertyValue(Func<IxtadorShape, float?> getFloatShapeProperty)
        {
            float? value = 0.0f;
            Shape2DViewModel shapeVM;
            float? resultProperyValue;
            if (ShapeList.Count == 0)
            {
                resultProperyValue = null;
                return resultProperyValue;
            }
            else
            {
                value = getFloatShapeProperty(ShapeList[0].Shape);
                var count = ShapeList.Count;
                var shapelist = ShapeList;
                if (value != null)
                {
                    var i = 1;
                    while (i < count)
                    {
                        shapeVM = shapelist[i];
                        var shapeVMValue = getFloatShapeProperty(shapeVM.Shape);
                        if ((shapeVMValue != null) && (value == shapeVMValue))
                        {
                            i++;
                            continue;
                        }
                        else
                        {
                            resultProperyValue = null;
                            return resultProperyValue;
                        }
                    }
                    return value;
                }
            }
            resultProperyValue = null;
            return resultProperyValue;
        }

        /// <summary>
        /// Gives the same result as GetFloatPropertyValue, but calls the getter on every shape even
        /// after a mismatch and only then decides. Values 1, 2, 1 make three calls and return null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected internal Nullable<float> GetFloatPropertyValueByIterateThroughAllShapes(Func<IxtadorShape, float> getFloatShapeProperty)
        {
            var isValueChanged = false;
            float? value = 0.0f;
            Shape2DViewModel shapeVM;

            if (ShapeList.Count == 0)
            {
                value = null;
                return value;
            }
            else
            {
                value = getFloatShapeProperty(ShapeList[0].Shape);
                for (var i = 1; i < ShapeList.Count; i++)
                {
                    shapeVM = ShapeList[i];
                    if (value != getFloatShapeProperty(shapeVM.Shape))
                    {
                        isValueChanged = true;
                    }
                }
                if (isValueChanged == false)
                {
                    return value;
                }
                value = null;
                return value;
            }
        }

        /// <summary>
        /// Float counterpart of SetIntPropertyValue, with the same parent handling and notification
        /// order. preserveReferencePosition defaults to false, so the base point may move unless a
        /// caller asks otherwise.
        /// </summary>
        protected internal bool SetFloatPropertyValue(Action<IxtadorShape, float> setFloatProperty, float value, bool preserveReferencePosition = false)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        SetShapePropertyValue(setFloatProperty, shapeVM.Shape, value, preserveReferencePosition);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        SetShapePropertyValue(setFloatProperty, shapeVM.Shape, value, preserveReferencePosition);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Runs a value-free action on each shape. Unlike the setters, it ignores ParentShape:
        /// notifications always go to the shape itself, and no parent data is invalidated.
        /// </summary>
        protected internal bool SwitchPropertySign(Action<IxtadorShape> switchProperty)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                    switchProperty(shapeVM.Shape);
                    Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Shared bool read. The loop starts at the first shape, which matches itself, so the first
        /// difference still comes from a later shape and gives null.
        /// </summary>
        protected internal Nullable<bool> GetBoolPropertyValue(Func<IxtadorShape, bool> getBoolShapeProperty)
        {
            var value = false;
            bool? propertyValue;
            if (ShapeList.Count == 0)
            {
                propertyValue = null;
                return propertyValue;
            }
            else
            {
                value = getBoolShapeProperty(ShapeList[0].Shape);
                foreach (var shapeVM in ShapeList)
                {
                    if (value != getBoolShapeProperty(shapeVM.Shape))
                    {
                        propertyValue = null;
                        return propertyValue;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// The bool setter of the same rule as the other set helpers; a null value changes nothing
        /// and gives false.
        /// </summary>
        protected internal bool SetBoolPropertyValue(Action<IxtadorShape, bool> setBoolProperty, bool? value, bool preserveReferencePosition = false)
        {
            // Returning here means a null value sends no notifications and causes no canvas
            // redraw.
            if (value == null)
            {
                return false;
            }
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        SetShapePropertyValue(setBoolProperty, shapeVM.Shape, value.Value, preserveReferencePosition);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        SetShapePropertyValue(setBoolProperty, shapeVM.Shape, value.Value, preserveReferencePosition);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// True when any selected shape has a cutter-compensated or lead-in/lead-out parent. Shapes
        /// without a parent, and an empty selection, give false.
        /// </summary>
        public bool IsCCOrLiloShapeExistAsParentShape()
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    var parentShape = shapeVM.ParentShape;
                    if (parentShape != null)
                    {
                        if ((parentShape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType) ||
                            (parentShape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Shared read for value types, compared with Equals, so enum values match by value. An
        /// empty selection or any differing shape gives null.
        /// </summary>
        [CLSCompliant(false)]
        protected internal Nullable<T> GetEnumPropertyValue<T>(Func<IxtadorShape, T> getEnumShapeProperty)
              where T : struct, IComparable, IFormattable, IConvertible
        {
            var value = default(T);
            Nullable<T> returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getEnumShapeProperty(ShapeList[0].Shape);
                foreach (var shapeVM in ShapeList)
                {
                    if (value.Equals(getEnumShapeProperty(shapeVM.Shape)) == false)
                    {
                        returnValue = null;
                        return returnValue;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Generic setter with the same loop as the other set helpers. The null check can fail only
        /// when T is a reference type; for a value type it always passes. Returns false only in
        /// that null case.
        /// </summary>
        protected internal bool SetEnumPropertyValue<T>(Action<IxtadorShape, T> setEnumProperty, T value, bool preserveReferencePosition)
        {
            if (value != null)
            {
                if (ShapeList.Count > 0)
                {
                    foreach (var shapeVM in ShapeList)
                    {
                        if (shapeVM.ParentShape == null)
                        {
                            Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                            SetShapePropertyValue(setEnumProperty, shapeVM.Shape, value, preserveReferencePosition);
                            Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                        }
                        else
                        {
                            Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                            SetShapePropertyValue(setEnumProperty, shapeVM.Shape, value, preserveReferencePosition);
                            InvalidateResultedData(shapeVM);
                            Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                        }
                    }
                    Shape2DPropertyPageService.OnAllShapePropertyChanged();
                }
                Shape2DPropertyPageService.UpdateCanvas();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared string read. String != compares contents, so equal text held in different
        /// instances still counts as shared. If every shape returns null, the result is null, the
        /// same as for a mixed selection.
        /// </summary>
        protected internal string GetStringPropertyValue(Func<IxtadorShape, string> getStringShapeProperty)
        {
            var value = default(string);
            string returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getStringShapeProperty(ShapeList[0].Shape);
                foreach (var shapeVM in ShapeList)
                {
                    if (value != getStringShapeProperty(shapeVM.Shape))
                    {
                        returnValue = null;
                        return returnValue;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// String setter; unlike SetBoolPropertyValue, it passes a null value on to the setter.
        /// </summary>
        protected internal bool SetStringPropertyValue(Action<IxtadorShape, string> setStringProperty, string value, bool preserveReferencePosition)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        SetShapePropertyValue(setStringProperty, shapeVM.Shape, value, preserveReferencePosition);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        SetShapePropertyValue(setStringProperty, shapeVM.Shape, value, preserveReferencePosition);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Shared read for WaitForIOPin using that type's != operator. An empty selection or any
        /// difference gives null.
        /// </summary>
        protected internal WaitForIOPin GetWaitForIOPinPropertyValue(Func<IxtadorShape, WaitForIOPin> getWaitForIOPinShapeProperty)
        {
            var value = default(WaitForIOPin);
            WaitForIOPin returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getWaitForIOPinShapeProperty(ShapeList[0].Shape);
                foreach (var shapeVM in ShapeList)
                {
                    if (value != getWaitForIOPinShapeProperty(shapeVM.Shape))
                    {
                        returnValue = null;
                        return returnValue;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Calls the setter directly rather than through SetShapePropertyValue, so it has no
        /// reference-position option. Parent handling and notification order match the other
        /// setters.
        /// </summary>
        protected internal bool SetWaitForIOPinPropertyValue(Action<IxtadorShape, WaitForIOPin> setStringProperty, WaitForIOPin value)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        setStringProperty(shapeVM.Shape, value);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        setStringProperty(shapeVM.Shape, value);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Same shared read as for WaitForIOPin, applied to the trigger type.
        /// </summary>
        protected internal WaitForIOTrigger GetWaitForIOTriggerPropertyValue(Func<IxtadorShape, WaitForIOTrigger> getWaitForIOTriggerShapeProperty)
        {
            var value = default(WaitForIOTrigger);
            WaitForIOTrigger returnValue;
            if (ShapeList.Count == 0)
            {
                returnValue = null;
                return returnValue;
            }
            else
            {
                value = getWaitForIOTriggerShapeProperty(ShapeList[0].Shape);
                foreach (var shapeVM in ShapeList)
                {
                    if (value != getWaitForIOTriggerShapeProperty(shapeVM.Shape))
                    {
                        returnValue = null;
                        return returnValue;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Trigger setter, matching SetWaitForIOPinPropertyValue.
        /// </summary>
        protected internal bool SetWaitForIOTriggerPropertyValue(Action<IxtadorShape, WaitForIOTrigger> setStringProperty, WaitForIOTrigger value)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        setStringProperty(shapeVM.Shape, value);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        setStringProperty(shapeVM.Shape, value);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Applies the font sub-range change only when exactly one shape is selected. With none or
        /// several, no shape changes and no batch notification fires, yet the canvas is still
        /// redrawn and true is returned.
        /// </summary>
        protected internal bool UpdateChanges(Action<IxtadorShape, HumamReadableFontSubRangeEventArgs> setShapeProperty, HumamReadableFontSubRangeEventArgs args)
        {
            if (ShapeList.Count == 1)
            {
                foreach (var shapeVM in ShapeList)
                {
                    Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                    setShapeProperty(shapeVM.Shape, args);
                    Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Shows an error box when validation gives a message, and returns true only when the
        /// message is empty.
        /// </summary>
        protected internal bool ValidateVariableNameAndPrompt(string currentVariableName, string variableNameToSet)
        {
            var errorMessage = default(string);
            errorMessage = ValidateVariableName(currentVariableName, variableNameToSet);
            if (string.IsNullOrEmpty(errorMessage) == false)
            {
                var result = MessageBoxUtil.ShowError(errorMessage);
            }
            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Returns an empty string when the name may be used, otherwise the error message. Syntax
        /// is checked first. A name already in use is accepted only when it equals the current name
        /// ignoring case, so current 'Count' and new 'COUNT' pass even though the name exists.
        /// </summary>
        protected internal string ValidateVariableName(string currentVariableName, string variableNameToSet)
        {
            var errorMessage = default(string);
            errorMessage = string.Empty;
            if (UserTextInputValidator.IsValidVariableName(variableNameToSet, out errorMessage) == false)
            {
                return errorMessage;
            }
            else if (Shape2DPropertyPageService.VariableNameAlreadyExisting(variableNameToSet))
            {
                if (string.Compare(currentVariableName, variableNameToSet, true) == 0)
                {
                    return string.Empty;
                }
                return A.VPK.ErrorMsg_General_VariableNameAlreadyUsed;
            }
            return string.Empty;
        }

        /// <summary>
        /// True only when there is at least one shape and every shape accepts the value; All stops
        /// at the first refusal.
        /// </summary>
        protected internal bool CanSetStringPropertyValue(Func<IxtadorShape, string, bool> canSetStringProperty, string value)
        {
            if (ShapeList.Count > 0)
            {
                return ShapeList.All(shapeVM => canSetStringProperty(shapeVM.Shape, value));
            }
            return false;
        }

        /// <summary>
        /// Returns the flag from PolylineUtil.IsReverse, which SetPolylineClockwise compares
        /// against the requested direction.
        /// </summary>
        protected internal static bool IsPolylineClockwise(IxtadorPolyline polyline)
        {
            return PolylineUtil.IsReverse(polyline);
        }

        /// <summary>
        /// Reverses the vertex order only when the current flag differs from the requested one,
        /// then keeps the original first vertex at the front. For example, A, B, C, D reverses to
        /// D, C, B, A, and the last element, A, is moved to index 0, giving A, D, C, B.
        /// </summary>
        protected internal static void SetPolylineClockwise(IxtadorPolyline polyline, bool needToReverse)
        {
            var currentClockwiseFlag = IsPolylineClockwise(polyline);
            if (((needToReverse == true) && (currentClockwiseFlag == false)) ||
                ((needToReverse == false) && (currentClockwiseFlag == true)))
            {
                polyline.Vertices.Reverse();
                var secondVertice = polyline.Vertices[polyline.Vertices.Count - 1];
                polyline.Vertices.RemoveAt(polyline.Vertices.Count - 1);
                polyline.Vertices.Insert(0, secondVertice);
            }
        }

        /// <summary>
        /// An arc counts as clockwise when its sweep angle is negative; a zero sweep counts as not
        /// clockwise.
        /// </summary>
        protected internal static bool IsEllipticalArcClockwise(IxtadorEllipticalArc ellipticalArc)
        {
            return ellipticalArc.SweepAngle < 0.0;
        }

        /// <summary>
        /// Hook called after a successful reference-position or reference-location change. It is
        /// empty here and virtual for derived pages.
        /// </summary>
        protected virtual void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
        }

        /// <summary>
        /// Raises change notifications for both reference location properties, so bound fields
        /// re-read the shapes' base points.
        /// </summary>
        protected void UpdateReferencePositionUI()
        {
            RaisePropertyChanged(() => ReferenceLoactionX);
            RaisePropertyChanged(() => ReferenceLoactionY);
        }

        /// <summary>
        /// Shared read for serial number settings, compared with that type's != operator. An empty
        /// selection or any difference gives null.
        /// </summary>
        protected internal SerialNumberVariableSettings GetSerializationVariablePropertyValue(Func<IxtadorShape, SerialNumberVariableSettings> getSerializationVariableShapeProperty)
        {
            var value = default(SerialNumberVariableSettings);
            if (ShapeList.Count == 0)
            {
                return null;
            }
            value = getSerializationVariableShapeProperty(ShapeList[0].Shape);
            foreach (var shapeVM in ShapeList)
            {
                if (value != getSerializationVariableShapeProperty(shapeVM.Shape))
                {
                    return null;
                }
            }
            return value;
        }

        /// <summary>
        /// Serial number setter with the same parent handling, notification order and
        /// reference-position option as the other set helpers.
        /// </summary>
        protected internal bool SetSerializationVariablePropertyValue(Action<IxtadorShape, SerialNumberVariableSettings> setSerializationVariable, SerialNumberVariableSettings value, bool preserveReferencePosition)
        {
            if (ShapeList.Count > 0)
            {
                foreach (var shapeVM in ShapeList)
                {
                    if (shapeVM.ParentShape == null)
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.Shape);
                        SetShapePropertyValue(setSerializationVariable, shapeVM.Shape, value, preserveReferencePosition);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.Shape);
                    }
                    else
                    {
                        Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape);
                        SetShapePropertyValue(setSerializationVariable, shapeVM.Shape, value, preserveReferencePosition);
                        InvalidateResultedData(shapeVM);
                        Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape);
                    }
                }
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        /// <summary>
        /// Valid only when settings are present and the text they serialize to, built with the
        /// service's serial number services, is neither empty nor whitespace only.
        /// </summary>
        protected bool IsValidTextForTextShapes(SerialNumberVariableSettings serializationVariable, bool isIgnoreNewLineInSerailizationText)
        {
            var isValid = false;
            if (serializationVariable != null)
            {
                var text = SerializationUtil.GetSerializedText(true, serializationVariable, isIgnoreNewLineInSerailizationText, Shape2DPropertyPageService.SerialNumberServices);
                if (ShapePropertyUtil.FindTextIsEmptyOrWithOnlyWhiteSpaces(text) == false)
                {
                    isValid = true;
                }
            }
            return isValid;
        }

        #endregion

        #region 1-1-3. Private Method | プライベート方法

        /// <summary>
        /// Clears the cached result of a cutter-compensated or lead-in/lead-out parent after a
        /// child changes; other parent types are left alone. ParentShape must not be null, and the
        /// setters ensure this by calling it only in their parent branch.
        /// </summary>
        private static void InvalidateResultedData(Shape2DViewModel shapeVM)
        {
            var parentShape = shapeVM.ParentShape;
            if (parentShape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
            {
                ((CutterCompensatedShape)parentShape).InvalidateResultedData();
                return;
            }
            if (parentShape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType)
            {
                ((LeadInLeadOutShape)parentShape).InvalidateResultedData();
            }
        }

        /// <summary>
        /// Applies the style through SetReferencePointStyle with its second argument set to true.
        /// </summary>
        private void SetReferencePositionStyle(IxtadorShape shape, ReferencePositionStyle style)
        {
            shape.SetReferencePointStyle(style, true);
        }

        private ReferencePositionStyle GetReferencePositionStyle(IxtadorShape shape)
        {
            return shape.ReferencePosition;
        }

        /// <summary>
        /// Base point readers and movers used by the reference location properties. Each mover
        /// shifts the whole shape by the difference along one axis, leaving the other coordinate
        /// unchanged.
        /// </summary>
        private float GetBasePointX(IxtadorShape shape)
        {
            return shape.BasePoint.X;
        }

        private void SetBasePointX(IxtadorShape shape, float value)
        {
            var basePoint = shape.BasePoint;
            var deltaX = value - basePoint.X;
            var deltaY = 0.0f;
            shape.Move(deltaX, deltaY);
        }

        private float GetBasePointY(IxtadorShape shape)
        {
            return shape.BasePoint.Y;
        }

        /// <summary>
        /// For example, base Y 8 and value 2 give Move(0, -6).
        /// </summary>
        private void SetBasePointY(IxtadorShape shape, float value)
        {
            var basePoint = shape.BasePoint;
            var deltaX = 0.0f;
            var deltaY = value - basePoint.Y;
            shape.Move(deltaX, deltaY);
        }

        /// <summary>
        /// When preservation is requested and the service is in specific-shape editing mode, the
        /// base point is recorded before the setter runs, and the shape is moved back afterwards.
        /// For example, an old point of (10, 5) and a new point of (12, 4) give Move(-2, 1). In any
        /// other mode, the flag is ignored.
        /// </summary>
        private void SetShapePropertyValue<T>(Action<IxtadorShape, T> setProperty, IxtadorShape shape, T value, bool preserveReferencePosition)
        {
            if (preserveReferencePosition && (Shape2DPropertyPageService.ShapeEditingMode == ShapeEditingStyle.SpecificShapeEditing))
            {
                var oldBasePoint = shape.BasePoint;
                setProperty(shape, value);
                var newBasePoint = shape.BasePoint;
                shape.Move(oldBasePoint.X - newBasePoint.X, oldBasePoint.Y - newBasePoint.Y);
                return;
            }
            setProperty(shape, value);
        }

        #endregion

        #endregion

        #endregion
    }
}
