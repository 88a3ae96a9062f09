/*
 * Backs a property panel for a shape's polar array: a centre point, rotation and source-removal
 * flags, nine base-point flags, and three linked values (item count, angle between items and total
 * angle to fill). Most values live in the base class's property store through GetFromStore and
 * SetToStore. The three linked values and the lock state are held in private fields, so an edit to
 * one can be checked and recomputed together with the other two. Every edit goes through
 * ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray with the current lock state and the
 * edited value, and the resulting trio is written back only on success. Failures show a message
 * box when they come through the property setters, and are reported on the InputValidationArgs
 * when they come through the three validation delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.PropertyViewer;
using System.Windows.Threading;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System.Globalization;
using ScanMasterDesigner.Framework;
using System.Windows;
using System.Collections;
using System.Windows.Forms;

namespace ScanMaster.Designer.Shape
{
    /// <summary>
    /// The linked trio fields start at zero and change only through the Validate methods below. The
    /// getters read those fields rather than the store.
    /// </summary>
    class ShapePropertyViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Read only for the canvas limit used by LocationMinimum and LocationMaximum.
        /// </summary>
        Scan3DModel model;
        /// <summary>
        /// Passed to every validation call and changed only through the LockState setter.
        /// </summary>
        PolarArrayItemState currnetPolarArrayItemState = PolarArrayItemState.CenterItemQuadIX;
        /// <summary>
        /// These three hold the linked trio. Every write to them sets all three together after a
        /// successful validation, so they never hold a half-applied edit.
        /// </summary>
        float currntAngleBetweenItems;
        float currnetTotlaAngleToFill;
        int currnetNumberOfItems;
        /// <summary>
        /// Commit target whose CanCommitChanges follows the error state of ErrorContainer.
        /// </summary>
        ICommitChanges<IEnumerable<PropertyContainer>> property;
        private bool updateFields;
        /// <summary>
        /// Only the ErrorContainer created here is subscribed. An instance assigned later through
        /// the ErrorContainer setter is not hooked to errorContainer_PropertyChanged.
        /// </summary>
        public ShapePropertyViewModel(Scan3DModel model,bool isSourceRemovedVisible, ICommitChanges<IEnumerable<PropertyContainer>> property)
        {
            this.model = model;
            IsSourceRemovedVisible = isSourceRemovedVisible;
         
            ErrorContainer = new ErrorContainer();
            ErrorContainer.PropertyChanged += errorContainer_PropertyChanged;
            this.property = property;
        }
        /// <summary>
        /// Stored as given. This class does not clamp it to LocationMinimum or LocationMaximum.
        /// </summary>
        public float PolarArrayCenterX
        {
            get { return GetFromStore<float>(() => PolarArrayCenterX); }
            set { SetToStore(() => PolarArrayCenterX, value); }
        }

        public float PolarArrayCenterY
        {
            get { return GetFromStore<float>(() => PolarArrayCenterY); }
            set { SetToStore(() => PolarArrayCenterY, value); }
        }
        
         public int PolarArrayNumberOfItems
        {
            get
            {
                return currnetNumberOfItems;
            }
            set
            {
                // On failure a message box is shown and all three values stay as they were. On
                // success all three values are written back.
                ValidateNumberOfItems(value);
                // These are raised even when validation failed and nothing changed, so bindings
                // re-read the unchanged values. The edited property itself is not re-raised here.
                RaisePropertyChanged(() => PolarArrayAngleBetweenItems);
                RaisePropertyChanged(() => PolarArrayTotlaAngleToFill);

            }
        }

        public float PolarArrayAngleBetweenItems
        {
            get
            {
                return currntAngleBetweenItems;
            }
            set
            {
                // Same rule as the count setter: all three values are written back on success.
                ValidateAngleBetweenItems(value);
                // The util may have recomputed count and total, so both are refreshed.
                RaisePropertyChanged(() => PolarArrayNumberOfItems);
                RaisePropertyChanged(() => PolarArrayTotlaAngleToFill);

            }
        }
         public float PolarArrayTotlaAngleToFill
        {
            get
            {
               
               return currnetTotlaAngleToFill;
            }
            set
            {
                // Like the other two setters, this writes back all three values on success.
                ValidateTotlaAngleToFill(value);
                // The util may have recomputed count and angle between items, so both are
                // refreshed.
                RaisePropertyChanged(() => PolarArrayNumberOfItems);
                RaisePropertyChanged(() => PolarArrayAngleBetweenItems);  
            }
        }

        public bool IsRotateEachItem
        {
            get { return GetFromStore<bool>(() => IsRotateEachItem); }
            set { SetToStore(() => IsRotateEachItem, value); }
        }
         
        public bool IsSourceRemoved
        {
            get { return GetFromStore<bool>(() => IsSourceRemoved); }
            set { SetToStore(() => IsSourceRemoved, value); }
        }

        public float LocationMaximum
        {
            get
            {
               return model.CanvasMaximumValue;
            }
        }
        
        /// <summary>
        /// The range is symmetric around zero and is read from the model on each get. For a
        /// CanvasMaximumValue of 500, the range is -500 to 500.
        /// </summary>
        public float LocationMinimum
        {
            get
            {
               
                return -model.CanvasMaximumValue;
            }
        }
        public bool IsSourceRemovedVisible
        {
            get { return GetFromStore<bool>(() => IsSourceRemovedVisible); }
            set { SetToStore(() => IsSourceRemovedVisible, value); }
        }
        /// <summary>
        /// All four limits are static values from ShapePropertyUtil. The failure message also
        /// formats the two angle limits.
        /// </summary>
        public int NumberOfItemsMaximumValue
        {
            get { return ShapePropertyUtil.NumberOfItemsMaximumValue; }
        }
        public int NumberOfItemsMinimumValue
        {
            get { return ShapePropertyUtil.NumberOfItemsMinimumValue; }
        }
        public float AngleMinimumValue
        {
            get { return ShapePropertyUtil.AngleMinimumValue; }
        }
        public float AngleMaximumValue
        {
            get { return ShapePropertyUtil.AngleMaximumValue; }
        }
        /// <summary>
        /// Typed as object for binding. The setter unboxes to PolarArrayItemState, so null throws
        /// NullReferenceException and a value that cannot be unboxed throws InvalidCastException,
        /// before anything is stored.
        /// </summary>
        public object LockState
        {
            get
            {
               return currnetPolarArrayItemState;
            }
            set
            {
                // The field is updated first because the getter reads the field, not the store.
                // The store copy follows.
                ValidateLockState(value);
                SetToStore(() => LockState, value);
            }
        }

        /// <summary>
        /// Each of the nine base-point flags is stored on its own. This class does not make them
        /// exclusive.
        /// </summary>
        public bool IsBottomLeftBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsBottomLeftBasePointSelected); }
            set { SetToStore(() => IsBottomLeftBasePointSelected, value); }
        }

        public bool IsBottomCenterBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsBottomCenterBasePointSelected); }
            set { SetToStore(() => IsBottomCenterBasePointSelected, value); }
        }

        public bool IsBottomRightBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsBottomRightBasePointSelected); }
            set { SetToStore(() => IsBottomRightBasePointSelected, value); }
        }

        public bool IsMiddleLeftBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsMiddleLeftBasePointSelected); }
            set { SetToStore(() => IsMiddleLeftBasePointSelected, value); }
        }

        public bool IsMiddleCenterBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsMiddleCenterBasePointSelected); }
            set { SetToStore(() => IsMiddleCenterBasePointSelected, value); }
        }

        public bool IsMiddleRightBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsMiddleRightBasePointSelected); }
            set { SetToStore(() => IsMiddleRightBasePointSelected, value); }
        }

        public bool IsTopLeftBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsTopLeftBasePointSelected); }
            set { SetToStore(() => IsTopLeftBasePointSelected, value); }
        }

        public bool IsTopCenterBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsTopCenterBasePointSelected); }
            set { SetToStore(() => IsTopCenterBasePointSelected, value); }
        }

        public bool IsTopRightBasePointSelected
        {
            get { return GetFromStore<bool>(() => IsTopRightBasePointSelected); }
            set { SetToStore(() => IsTopRightBasePointSelected, value); }
        }
        public bool IsPropertyEditable
        {
            // The permission is queried on every read and is neither cached nor raised as a
            // change.
            get { return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty); }
        }
        public bool IsSourceRemovedEnabled
        {
            get { return GetFromStore<bool>(() => IsSourceRemovedEnabled); }
            set { SetToStore(() => IsSourceRemovedEnabled, value); }
        }
        /// <summary>
        /// A plain flag. Setting it raises no change notification.
        /// </summary>
        public bool UpdateFields
        {
            get
            {
                return updateFields;
            }
            set
            {

                updateFields = value;
            }
        }

        public ErrorContainer ErrorContainer
        {
            get { return GetFromStore<ErrorContainer>(() => ErrorContainer); }
            set { SetToStore(() => ErrorContainer, value); }
        }

        /// <summary>
        /// Setter path for a new count: the trio is copied into locals, the new count replaces its
        /// local, and the util may adjust all three. For example, with 4, 90 and 360 stored and 6
        /// entered, the util receives (6, 90, 360) with LockNumberOfItems, and whatever it leaves
        /// in the locals becomes the new state.
        /// </summary>
        private void ValidateNumberOfItems(int numberOfItems)
        {
            String errorMessage = string.Empty;
            int currentNumberOfItems = numberOfItems;
            float currentAngleBetweenItems = currntAngleBetweenItems;
            float currentTotalAngleToFill = currnetTotlaAngleToFill;
           
            if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.LockNumberOfItems, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage))
            {
                // The message is built from the resource text and the angle limits. The
                // errorMessage filled by the util is not shown. Returning here leaves all three
                // fields untouched.
                MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, Designer.Resource.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
                return;
            }
            currnetNumberOfItems = currentNumberOfItems;
            currntAngleBetweenItems = currentAngleBetweenItems;
            currnetTotlaAngleToFill = currentTotalAngleToFill;
        }
        /// <summary>
        /// Same pattern as the count setter, with the new angle in place and LockAngleBetweenItems
        /// as the edited parameter.
        /// </summary>
        private void ValidateAngleBetweenItems(float angleBetweenItems)
        {
            String errorMessage = string.Empty;
            int currentNumberOfItems = currnetNumberOfItems;
            float currentAngleBetweenItems = angleBetweenItems;
            float currentTotalAngleToFill = currnetTotlaAngleToFill;
            if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.LockAngleBetweenItems, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage))
            {
                MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, Designer.Resource.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
                return;
            }
            currnetNumberOfItems = currentNumberOfItems;
            currntAngleBetweenItems = currentAngleBetweenItems;
            currnetTotlaAngleToFill = currentTotalAngleToFill;
        }
        /// <summary>
        /// Same pattern, with the new total angle in place and LockTotalAngleToFill as the edited
        /// parameter.
        /// </summary>
        private void ValidateTotlaAngleToFill(float totlaAngleToFill)
        {
            String errorMessage = string.Empty;
            int currentNumberOfItems = currnetNumberOfItems;
            float currentAngleBetweenItems = currntAngleBetweenItems;
            float currentTotalAngleToFill = totlaAngleToFill;
            if (!ValidAnglesAndNumberOfItems(PolarArrayItemState.LockTotalAngleToFill, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage))
            {
                MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture, Designer.Resource.PoloarArray_EnterValidValues, AngleMinimumValue, AngleMaximumValue));
                return;
            }
            currnetNumberOfItems = currentNumberOfItems;
            currntAngleBetweenItems = currentAngleBetweenItems;
            currnetTotlaAngleToFill = currentTotalAngleToFill;
            
        }
        /// <summary>
        /// Only the cast happens here. No range or combination check is made on the state.
        /// </summary>
        private void ValidateLockState(object lockState)
        {
            currnetPolarArrayItemState = (PolarArrayItemState)lockState;
        }
        /// <summary>
        /// Passes both the user's lock state and the edited parameter. The util may rewrite any of
        /// the three ref values and fill errorMessage, and the callers keep the rewritten values
        /// only when it returns true.
        /// </summary>
        private bool ValidAnglesAndNumberOfItems(PolarArrayItemState calculatedParameter, ref int currentNumberOfItems, ref float currentAngleBetweenItems, ref float currentTotalAngleToFill, ref string errorMessage)
        {
            return ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(currnetPolarArrayItemState, calculatedParameter, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage);
        }
         /// <summary>
         /// Used after a successful delegate validation, when any of the three may have changed.
         /// </summary>
         void IncreamentPropertyChanged()
         {
             RaisePropertyChanged(() => PolarArrayAngleBetweenItems);
             RaisePropertyChanged(() => PolarArrayNumberOfItems);
             RaisePropertyChanged(() => PolarArrayTotlaAngleToFill);
         }

         /// <summary>
         /// Delegate path for the total angle. An empty input (Value without a value) leaves the
         /// args and the fields untouched. On failure, the args carry IsValid false and the util's
         /// message, and the fields stay as they were. On success, the trio is stored and all three
         /// values are re-raised.
         /// </summary>
         private void ValidateTotalAnglesAndNumberOfItems(InputValidationArgs<float> eventArgument)
         {
             string errorMessage = String.Empty;
             if (eventArgument.Value.HasValue)
             {
                 int currentNumberOfItems = currnetNumberOfItems;
                 float currentAngleBetweenItems = currntAngleBetweenItems;
                 float currentTotalAngleToFill = eventArgument.Value.Value;
                 bool result = ValidAnglesAndNumberOfItemsOnFocuseLoss(PolarArrayItemState.LockTotalAngleToFill, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage);

                 if (!result)
                 {
                     eventArgument.IsValid = result;
                     eventArgument.Error = errorMessage;
                     return;
                 }

                 currnetNumberOfItems = currentNumberOfItems;
                 currntAngleBetweenItems = currentAngleBetweenItems;
                 currnetTotlaAngleToFill = currentTotalAngleToFill;
                 IncreamentPropertyChanged();
             }
         }
         /// <summary>
         /// Same as the total-angle path, with the entered angle between items and
         /// LockAngleBetweenItems.
         /// </summary>
         private void ValidateAngleBetweenItems(InputValidationArgs<float> eventArgument)
         {
             string errorMessage = String.Empty;
             if (eventArgument.Value.HasValue)
             {
                 int currentNumberOfItems = currnetNumberOfItems;
                 float currentAngleBetweenItems = eventArgument.Value.Value;
                 float currentTotalAngleToFill = currnetTotlaAngleToFill;
                 bool result = ValidAnglesAndNumberOfItemsOnFocuseLoss(PolarArrayItemState.LockAngleBetweenItems, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage);
                 if (!result)
                 {
                     eventArgument.IsValid = result;
                     eventArgument.Error = errorMessage;
                     return;
                 }
                 currnetNumberOfItems = currentNumberOfItems;
                 currntAngleBetweenItems = currentAngleBetweenItems;
                 currnetTotlaAngleToFill = currentTotalAngleToFill;
                 IncreamentPropertyChanged();
             }

         }
         /// <summary>
         /// Same as the total-angle path, with the entered count and LockNumberOfItems.
         /// </summary>
         private void ValidateNumberOfItems(InputValidationArgs<int> eventArgument)
         {
             string errorMessage = String.Empty;
             if (eventArgument.Value.HasValue)
             {
                 int currentNumberOfItems = eventArgument.Value.Value;
                 float currentAngleBetweenItems = currntAngleBetweenItems;
                 float currentTotalAngleToFill = currnetTotlaAngleToFill;
                 bool result = ValidAnglesAndNumberOfItemsOnFocuseLoss(PolarArrayItemState.LockNumberOfItems, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage);
                 if (!result)
                 {
                     eventArgument.IsValid = result;
                     eventArgument.Error = errorMessage;
                     return;
                 }
                 currnetNumberOfItems = currentNumberOfItems;
                 currntAngleBetweenItems = currentAngleBetweenItems;
                 currnetTotlaAngleToFill = currentTotalAngleToFill;
                 IncreamentPropertyChanged();
             }

         }
         /// <summary>
         /// Returns the same boolean as ValidAnglesAndNumberOfItems, and the ref values come back
         /// as the util left them.
         /// </summary>
         private bool ValidAnglesAndNumberOfItemsOnFocuseLoss(PolarArrayItemState calculatedParameter, ref int currentNumberOfItems, ref float currentAngleBetweenItems, ref float currentTotalAngleToFill, ref string errorMessage)
         {
             bool result = ValidAnglesAndNumberOfItems(calculatedParameter, ref currentNumberOfItems, ref currentAngleBetweenItems, ref currentTotalAngleToFill, ref errorMessage);
             if (!result)
             {
                 result = false;
             }
             else
             {
                 result = true;
             }
             return result;
         }

        private void errorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on any property change of the container. Committing is allowed only while
            // HasError is false.
            property.CanCommitChanges = ErrorContainer.HasError == false;
        }

        /// <summary>
        /// Each read converts the method group into a new delegate bound to this view model.
        /// </summary>
        public Action<InputValidationArgs<float>> CustomTotalAngleValidationCommand
        {
            get
            {
                return ValidateTotalAnglesAndNumberOfItems;
            }
        }
        public Action<InputValidationArgs<float>> CustomAngleBetweenItemsValidationCommand
        {
            get
            {
                return ValidateAngleBetweenItems;
            }
        }
        public Action<InputValidationArgs<int>> CustomNumberOfItemsValidationCommand
        {
            get
            {
                return ValidateNumberOfItems;
            }
        }
    }
}
