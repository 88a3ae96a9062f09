using ScanMaster.Data.Image3D.Lighting;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting
{
    /// <summary>
    /// View model of the lighting dialog. It holds at most ten lights, built from clones of the
    /// lights passed in, so edits here leave those objects unchanged.
    /// </summary>
    public class LightingDialogVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// The current unit.
        /// </summary>
        private Unit unit;
        #region Public Properties
        /// <summary>
        /// Gets a value indicating whether the control of DefaultLightCheckbox is enabled.
        /// </summary>
        public bool DefaultLightCheckBoxEnable
        {
            get
            {
                // Disabled only when the list is empty and the default light is on, so the default
                // light cannot be switched off with no other light present.
                return LightList.Count > 0 || !IsDefaultLightOn;
            }
        }

        /// <summary>
        /// Gets or sets the light list.
        /// </summary>
        public ObservableCollection<LightBaseVM> LightList
        {
            get
            {
                return GetFromStore(() => this.LightList);
            }

            private set
            {
                SetToStore(() => this.LightList, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected LightVM.
        /// </summary>
        public LightBaseVM SelectedLightVM
        {
            get { return GetFromStore(() => this.SelectedLightVM); }
            set
            {
                SetToStore(() => this.SelectedLightVM, value);
                IsDeleteLightEnabled = SelectedLightVM != null;
                // LightList.Count is not observed. Adding and deleting both set SelectedLightVM,
                // so raising this here keeps the checkbox state current.
                RaisePropertyChanged(() => this.DefaultLightCheckBoxEnable);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the default light is on.
        /// </summary>
        public bool IsDefaultLightOn
        {
            get { return GetFromStore(() => this.IsDefaultLightOn); }
            set
            {
                SetToStore(() => this.IsDefaultLightOn, value);
                RaisePropertyChanged(() => this.DefaultLightCheckBoxEnable);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Ok and LightList is enabled.
        /// </summary>
        public bool IsOkAndLightListEnabled
        {
            get
            {
                // This is true for an empty list. It is re-raised through lightVM_PropertyChanged
                // when any light's HasError changes.
                foreach (var lightVM in this.LightList)
                {
                    if (lightVM.HasError)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether delete light is enabled.
        /// </summary>
        public bool IsDeleteLightEnabled
        {
            get { return GetFromStore(() => this.IsDeleteLightEnabled); }
            set { SetToStore(() => this.IsDeleteLightEnabled, value); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the add ambient light command.
        /// </summary>
        public DelegateCommand AddAmbientLightCommand
        {
            get
            {
                return new DelegateCommand(() => AddAmbientLight());
            }
        }

        /// <summary>
        /// Gets the add directional light command.
        /// </summary>
        public DelegateCommand AddDirectionalLightCommand
        {
            get
            {
                return new DelegateCommand(() => AddDirectionalLight());
            }
        }

        /// <summary>
        /// Gets the add point light command.
        /// </summary>
        public DelegateCommand AddPointLightCommand
        {
            get
            {
                return new DelegateCommand(() => AddPointLight());
            }
        }

        /// <summary>
        /// Gets the add spotlight command.
        /// </summary>
        public DelegateCommand AddSpotlightCommand
        {
            get
            {
                return new DelegateCommand(() => AddSpotlight());
            }
        }

        /// <summary>
        /// Gets the delete light command.
        /// </summary>
        public DelegateCommand DeleteLightCommand
        {
            get
            {
                return new DelegateCommand(() => DeleteLight());
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the LightingDialogVM class.
        /// </summary>
        /// <param name="originalLightList">The original light list.</param>
        /// <param name="unit">The current unit of the engraving.</param>
        public LightingDialogVM(ObservableCollection<LightBase> originalLightList, Unit unit)
        {
            this.unit = unit;
            // The unit must be stored first, because each light view model built from the list
            // captures it.
            CreateLightListFromOriginal(originalLightList);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Create light list from original.
        /// </summary>
        /// <param name="originalLigthList">The original light list.</param>
        private void CreateLightListFromOriginal(ObservableCollection<LightBase> originalLigthList)
        {
            LightList = new ObservableCollection<LightBaseVM>();
            if (originalLigthList != null)
            {
                foreach (var light in originalLigthList)
                {
                    LightBaseVM lightVM = null;
                    // Unknown types, or clones that are not of the expected class, leave lightVM
                    // null and are skipped.
                    switch (light.LightType)
                    {
                        case LightType.Ambient:
                            // A clone is edited instead of the original, so cancelling the dialog
                            // leaves the passed-in lights as they were.
                            var ambientLight = light.Clone() as AmbientLight;
                            if (ambientLight != null)
                            {
                                lightVM = new AmbientLightVM(ambientLight, this.unit);
                            }

                            break;
                        case LightType.Directional:
                            var directialLight = light.Clone() as DirectionalLight;
                            if (directialLight != null)
                            {
                                lightVM = new DirectionalLightVM(directialLight, this.unit);
                            }

                            break;
                        case LightType.Point:
                            var pointLight = light.Clone() as PointLight;
                            if (pointLight != null)
                            {
                                lightVM = new PointLightVM(pointLight, this.unit);
                            }

                            break;
                        case LightType.Spot:
                            var spotlight = light.Clone() as Spotlight;
                            if (spotlight != null)
                            {
                                lightVM = new SpotlightVM(spotlight, this.unit);
                            }

                            break;
                    }

                    if (lightVM != null)
                    {
                        // Loaded lights also pass through AddLightVM, so the ten-light limit
                        // applies to them. Because each add selects the new light, the last loaded
                        // light ends up selected.
                        AddLightVM(lightVM);
                    }
                }
            }
        }

        /// <summary>
        /// Add ambient light.
        /// </summary>
        private void AddAmbientLight()
        {
            var light = new AmbientLight();
            // The name is built from the light type name. The predicate accepts a candidate only
            // if no existing light's name matches it.
            light.Name = UserTextInputValidator.GenerateUniqueVariableName(ThreeDCore.LightType.Ambient.ToString(), name => LightList.All(e => !name.IsEqual(e.Light.Name, true)));
            var ambientLight = light;
            AddLightVM(new AmbientLightVM(ambientLight, this.unit));
        }

        /// <summary>
        /// Add directional light.
        /// </summary>
        private void AddDirectionalLight()
        {
            var light = new DirectionalLight();
            light.Name = UserTextInputValidator.GenerateUniqueVariableName(ThreeDCore.LightType.Directional.ToString(), name => LightList.All(e => !name.IsEqual(e.Light.Name, true)));
            var directionalLight = light;
            AddLightVM(new DirectionalLightVM(directionalLight, this.unit));
        }

        /// <summary>
        /// Add point light.
        /// </summary>
        private void AddPointLight()
        {
            var light = new PointLight();
            light.Name = UserTextInputValidator.GenerateUniqueVariableName(ThreeDCore.LightType.Point.ToString(), name => LightList.All(e => !name.IsEqual(e.Light.Name, true)));
            var pointLight = light;
            AddLightVM(new PointLightVM(pointLight, this.unit));
        }

        /// <summary>
        /// Add spotlight.
        /// </summary>
        private void AddSpotlight()
        {
            var light = new Spotlight();
            light.Name = UserTextInputValidator.GenerateUniqueVariableName(ThreeDCore.LightType.Spot.ToString(), name => LightList.All(e => !name.IsEqual(e.Light.Name, true)));
            var spotlight = light;
            AddLightVM(new SpotlightVM(spotlight, this.unit));
        }

        /// <summary>
        /// Add to the LightBaseVM to LightList.
        /// </summary>
        /// <param name="lightVM">The LightBaseVM object.</param>
        private void AddLightVM(LightBaseVM lightVM)
        {
            // Every add goes through this method, so the count never passes 10. The eleventh
            // attempt shows the limit error instead.
            if (LightList.Count != 10)
            {
                LightList.Add(lightVM);
                // Setting the selection also updates IsDeleteLightEnabled and the default-light
                // checkbox state.
                this.SelectedLightVM = LightList.LastOrDefault();
                // The dialog listens to each light so that HasError changes refresh
                // IsOkAndLightListEnabled.
                lightVM.PropertyChanged += lightVM_PropertyChanged;
            }
            else
            {
                ShowMaximumLightLimitError();
            }
        }

        /// <summary>
        /// Delete the light.
        /// </summary>
        private void DeleteLight()
        {
            // Remember the index of the light before the selected one. For example, deleting index
            // 2 of 4 selects index 1, and deleting index 0 of 3 leaves 2 lights and selects index
            // 1, the last one.
            var indexOfSelected = LightList.IndexOf(SelectedLightVM) - 1;
            LightList.Remove(SelectedLightVM);

            //select the previous light; if the deleted light was the first one, select the last remaining light
            if (indexOfSelected < 0)
            {
                indexOfSelected = LightList.Count - 1;
            }

            // On an empty list the index is -1 and this yields null, which also disables delete.
            SelectedLightVM = LightList.ElementAtOrDefault(indexOfSelected);
            if (LightList.Count == 0)
            {
                // With no lights left, the default light is forced on, which also locks its
                // checkbox.
                this.IsDefaultLightOn = true;
            }
        }

        /// <summary>
        /// Show an error message to the user indicating that all light types have been created and no more can be created.
        /// </summary>
        private static void ShowMaximumLightLimitError()
        {
            MessageBoxUtil.ShowError(LocalizingResources.ErrorMsg_LightingDialog_MaxLightLimitOccured);
        }

        #endregion

        #region Events

        void lightVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only HasError changes affect the Ok state, so other property changes are ignored.
            if (e.PropertyName == GetPropertyName(() => ((LightBaseVM)sender).HasError))
            {
                RaisePropertyChanged(() => this.IsOkAndLightListEnabled);
            }
        }

        #endregion
    }
}
