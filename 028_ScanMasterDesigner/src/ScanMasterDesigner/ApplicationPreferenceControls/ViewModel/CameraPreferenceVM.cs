using System;
using System.Linq;
using System.Windows;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using Ixtador.Forms.Cad.CustomShape.Camera;
using Ixtador.Forms.CustomShapes.Camera;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// This is the view model for the Camera application preferences view.
    /// </summary>
    public class CameraPreferenceVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor, IDisposable
    {

        #region Fields

        /// <summary>
        /// Runs when CalibrateCameraCommand executes. It is static because it touches no view model
        /// state, and nothing from the calibration form is read back into this view model after the
        /// dialog closes.
        /// </summary>
        private static void ExecuteCalibrateCamera()
        {
            try
            {
                // The calibration file path is built on each execution from the all-users profile
                // folder and a non-localized file name resource.
                CameraCalibration form = new CameraCalibration(Path.Combine(ApplicationFolders.AllUsersProfilePath, ScanMasterDesigner.Resources.NonLocalizingResources.CameraCalibrationFileName));
                // ShowDialog is modal, so the command does not return until the user closes the
                // calibration form.
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex);
                // A bare throw rethrows the same exception with its original stack trace after it
                // has been shown, so the caller still sees the failure; every other catch block
                // here follows the same pattern.
                throw;
            }
        }

        /// <summary>
        /// Occurs when we are unable to detect the camera index
        /// </summary>
        private VideoFormatData fallbackVideoFormatInfo;
        /// <summary>
        /// Contains the fallback camera .
        /// </summary> 
        private DSDevice fallbackCamera;
        /// <summary>
        /// Suppresses the conversion of the video boundary when the unit is changed.
        /// </summary>
        private bool suppressNotifications;

        /// <summary>
        /// Caches the frame-grabber check for CanAccessCameraOptions; null means no read has yet
        /// succeeded in filling it.
        /// </summary>
        private bool? canAccessCameraOptions;
        /// <summary>
        /// Set once by the constructor; NotifyState, CommitValues and PopulateUnitText all reach
        /// the shared ApplicationPreference through it.
        /// </summary>
        private IApplicationService applicationServices;
        /// <summary>
        /// Backing list for the camera choice; PopulatePropertyEditors keeps fallbackCamera as its
        /// first entry, ahead of the detected cameras.
        /// </summary>
        private ObservableCollection<DSDevice> cameraCollection;
        private DelegateCommand calibrateCameraCommand;
        /// <summary>
        /// The refresh-rate bounds live in plain fields rather than the property store, and their
        /// setters raise no change notification, so OnVideoFormatChanged raises it for them after
        /// updating both.
        /// </summary>
        private float maximumRefreshRate;
        private float minimumRefreshRate;

        /// <summary>
        /// Disposal flag
        /// </summary>
        private bool disposed = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the CameraVM class. 
        /// </summary>
        /// <param name="applicationServices">The application services.</param>
        /// <param name="preferenceEditingService">The preference editing services.</param>
        public CameraPreferenceVM(IApplicationService applicationServices, IProjectTypePreferenceEditingService preferenceEditingService)
        {
            this.ApplicationServices = applicationServices;

            // Both collections must exist before NotifyState runs, because PopulatePropertyEditors
            // and OnCameraChanged clear and refill them in place rather than replacing them.
            this.CameraCollection = new ObservableCollection<DSDevice>();
            this.VideoFormatCollection = new ObservableCollection<VideoFormatData>();
            // The lambda forwards to the static calibration method; the command has no can-execute
            // condition.
            this.CalibrateCameraCommand = new DelegateCommand(() => CameraPreferenceVM.ExecuteCalibrateCamera());

            // fallbackCamera stands for "no specific camera": the other methods compare
            // PreferredCamera against this instance with == and !=, so it must remain the same
            // object for the view model's lifetime.
            this.fallbackCamera = new DSDevice() { Name = LocalizingResources.CameraPreferences_Default };
            // The fallback format carries capability number 0 and is the only entry offered while
            // fallbackCamera is selected; OnVideoFormatChanged compares against it to skip the
            // device query.
            this.fallbackVideoFormatInfo = new VideoFormatData(new VideoFormatInfo() { CapabilityNumber = 0 }, LocalizingResources.CameraPreferences_Default);
            this.CameraCollection.Add(this.fallbackCamera);

            //subscribe to the event of preference modification
            preferenceEditingService.ApplicationPreferenceChanged += ApplicationPreferenceChanged;

            //populating the datacollection fields
            this.NotifyState();
        }

        #endregion
        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether the camera options are accessible.
        /// </summary>
        /// <value>
        /// True if we can access camera options; otherwise false.
        /// </value>
        public bool CanAccessCameraOptions
        {
            get
            {
                try
                {
                    // The frame grabber is queried only while the cache is null; if the query
                    // throws, nothing is cached and the next read tries again.
                    if (!this.canAccessCameraOptions.HasValue)
                    {
                        // Convert.ToInt32 turns the frame-grabber result into a number, and any
                        // non-zero result counts as access granted.
                        this.canAccessCameraOptions = Convert.ToInt32(WelveVex.ScanDevice.CriticalClientInformation.GetFrameGrabber()) != 0;
                        // Runs only on the read that fills the cache, stopping all cameras right
                        // after the check.
                        CameraManager.Instance.StopAllCameras();
                    }

                    // The cast cannot fail at this point, because the value was either filled just
                    // above or on an earlier read.
                    return (bool)this.canAccessCameraOptions;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the camera properties are editable.
        /// </summary>
        /// <value>
        /// True if the property is editable otherwise false.
        /// </value>
        public bool IsPropertyEditable
        {
            get
            {
                try
                {
                    // Not cached: the current user's permission for camera settings is checked on
                    // every read, using the rule matrix entry cast to Feature.
                    return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.CameraSettings);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets  or sets a value indicating the application services
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get
            {
                try
                {
                    return this.applicationServices;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.applicationServices = value;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the camera collection.
        /// </summary>
        public ObservableCollection<DSDevice> CameraCollection
        {
            get
            {
                try
                {
                    return this.cameraCollection;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            // Only the constructor assigns the collection; afterwards it is only cleared and
            // refilled.
            private set
            {
                try
                {
                    this.cameraCollection = value;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of supported video formats
        /// </summary>
        public ObservableCollection<VideoFormatData> VideoFormatCollection
        {
            get
            {
                try
                {
                    // Values read with GetFromStore and written with SetToStore live in the base
                    // class's property store, identified by the property expression passed in.
                    return this.GetFromStore<ObservableCollection<VideoFormatData>>(() => this.VideoFormatCollection);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    // Only the constructor assigns this; OnCameraChanged later refills the same
                    // collection in place.
                    this.SetToStore<ObservableCollection<VideoFormatData>>(() => this.VideoFormatCollection, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the application preferred unit
        /// </summary>
        public Unit ApplicationUnit
        {
            get
            {
                try
                {
                    return this.GetFromStore<Unit>(() => this.ApplicationUnit);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                // Declared outside the try block so the catch block can report the old unit along
                // with the new value.
                Unit oldUnit = default(Unit);
                try
                {
                    // Read before SetToStore, because afterwards ApplicationUnit already returns
                    // the new unit and the conversion below needs both.
                    oldUnit = this.ApplicationUnit;
                    // Conversion runs only when SetToStore returns true and suppressNotifications
                    // is false; NotifyState sets the flag while it loads the initial unit, so no
                    // conversion runs then.
                    if (this.SetToStore<Unit>(() => this.ApplicationUnit, value))
                    {
                        if (!this.suppressNotifications)
                        {
                            // Each coordinate is read in the old unit and written back expressed
                            // in the new one, so the rectangle describes the same region after the
                            // unit switch.
                            this.VideoLowerLeftPointX = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, this.VideoLowerLeftPointX);
                            this.VideoLowerLeftPointY = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, this.VideoLowerLeftPointY);
                            this.VideoUpperRightPointX = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, this.VideoUpperRightPointX);
                            this.VideoUpperRightPointY = Unit.ConvertToUnits(oldUnit, this.ApplicationUnit, this.VideoUpperRightPointY);
                            this.RaisePropertyChanged(() => this.VideoLowerLeftPointX);
                            this.RaisePropertyChanged(() => this.VideoLowerLeftPointY);
                            this.RaisePropertyChanged(() => this.VideoUpperRightPointX);
                            this.RaisePropertyChanged(() => this.VideoUpperRightPointY);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value, oldUnit);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the preferred camera.
        /// </summary>
        public DSDevice PreferredCamera
        {
            get
            {
                try
                {

                    return this.GetFromStore<DSDevice>(() => this.PreferredCamera);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // OnCameraChanged runs whatever SetToStore returns, so assigning the same
                    // camera again still rebuilds VideoFormatCollection and reselects its first
                    // entry.
                    this.SetToStore<DSDevice>(() => this.PreferredCamera, value);
                    this.OnCameraChanged();
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the preferred video format
        /// </summary>
        public VideoFormatData PreferredVideoFormat
        {
            get
            {
                try
                {

                    return this.GetFromStore<VideoFormatData>(() => this.PreferredVideoFormat);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // OnVideoFormatChanged runs only when SetToStore returns true; unlike
                    // PreferredCamera, re-assigning an unchanged format leaves the refresh-rate
                    // bounds and RefreshRate as they are.
                    if (this.SetToStore<VideoFormatData>(() => this.PreferredVideoFormat, value))
                    {
                         this.OnVideoFormatChanged();                        
                    }
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the video refresh rate
        /// </summary>
        public float RefreshRate
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.RefreshRate);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Held as a float while editing; CommitValues truncates it to an int when
                    // saving.
                    this.SetToStore<float>(() => this.RefreshRate, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the lower left x-coordinate of the video boundary.
        /// </summary>
        public float VideoLowerLeftPointX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.VideoLowerLeftPointX);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // The four boundary coordinates are expressed in ApplicationUnit; the
                    // ApplicationUnit setter and PopulateUnitText are the places that convert
                    // them.
                    this.SetToStore<float>(() => this.VideoLowerLeftPointX, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the lower left y-coordinate of the video boundary.
        /// </summary>
        public float VideoLowerLeftPointY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.VideoLowerLeftPointY);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<float>(() => this.VideoLowerLeftPointY, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the upper right x-coordinate of the video boundary.
        /// </summary>
        public float VideoUpperRightPointX
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.VideoUpperRightPointX);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<float>(() => this.VideoUpperRightPointX, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the upper right y-coordinate of the video boundary.
        /// </summary>
        public float VideoUpperRightPointY
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.VideoUpperRightPointY);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<float>(() => this.VideoUpperRightPointY, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show video or not.
        /// </summary>
        public bool ShowVideo
        {
            get
            {
                try
                {
                    return this.GetFromStore<bool>(() => this.ShowVideo);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<bool>(() => this.ShowVideo, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the unit text
        /// </summary>
        public string UnitText
        {
            get
            {
                try
                {
                    return this.GetFromStore<string>(() => this.UnitText);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<string>(() => this.UnitText, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating the calibrate camera command
        /// </summary>
        public DelegateCommand CalibrateCameraCommand
        {
            get
            {
                try
                {
                    return this.calibrateCameraCommand;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.calibrateCameraCommand = value;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets  or sets a value indicating the maximum refresh rate
        /// </summary>
        public float MaximumRefreshRate
        {
            get
            {
                try
                {
                    return maximumRefreshRate;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    this.maximumRefreshRate = value;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets  or sets a value indicating the minimum refresh rate.
        /// </summary>
        public float MinimumRefreshRate
        {
            get
            {
                try
                {
                    return this.minimumRefreshRate;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            private set
            {
                try
                {
                    this.minimumRefreshRate = value;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the maximum location point.
        /// </summary>
        public float MaximumLocationPoint
        {
            get
            {
                try
                {
                    // Set only by PopulateUnitText: the maximum is the camera boundary constant
                    // converted into the application unit, and MinimumLocationPoint is its
                    // negative.
                    return this.GetFromStore<float>(() => this.MaximumLocationPoint);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<float>(() => this.MaximumLocationPoint, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets  a value indicating the minimum location point.
        /// </summary>
        public float MinimumLocationPoint
        {
            get
            {
                try
                {
                    return this.GetFromStore<float>(() => this.MinimumLocationPoint);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.SetToStore<float>(() => this.MinimumLocationPoint, value);
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, value);
                    throw;
                }
            }
        }

        #endregion

        #region IPropertyGridPropertyDescriptorProvider Members

        /// <summary>
        /// Gets the item name for the preference view.
        /// </summary>
        public string ItemName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Camera;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the category for the preference view.
        /// </summary>
        public string CategoryName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Hardware;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the editor template to be used with the PropertyGrid.
        /// This property is not used directly by this class.  It is used by the PropertyGridControl.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                FrameworkElementFactory factory = default(FrameworkElementFactory);
                try
                {
                    // A new DataTemplate is built on every read, and its visual tree creates a
                    // CameraPreferenceView.
                    DataTemplate retVal = new DataTemplate();
                    factory = new FrameworkElementFactory(typeof(CameraPreferenceView));
                    retVal.VisualTree = factory;
                    return retVal;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this, factory);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the ViewModel for the PropertyGrid.
        /// This property is not used directly by this class.  It is used by the PropertyGridControl.
        /// </summary>
        public object ViewModel
        {
            get
            {
                try
                {
                    return this;
                }
                catch (Exception ex)
                {
                    ExceptionBox.Show(ex, this);
                    throw;
                }
            }
        }
        #endregion

        #region PreferenceVMBase overrides
        /// <summary>
        /// Adds this view model's objects to the application preferences.
        /// </summary>        
        public void CommitValues()
        {
            // Declared outside the try block so a failure can report the storage unit that was in
            // use.
            Unit unitType = null;
            try
            {
                // The cast truncates toward zero, so a refresh rate of 29.97 is saved as 29.
                this.ApplicationServices.ApplicationPreference.CameraPreferences.VideoRefreshRate = (int)this.RefreshRate;
                // With no format selected, or one without VideoFormatInfo,
                // Constants.CameraVideoFormatNumberDefault is saved; with the fallback format
                // selected its capability number, 0, is saved.
                this.ApplicationServices.ApplicationPreference.CameraPreferences.CameraCapabilityIndex = (this.PreferredVideoFormat != null && this.PreferredVideoFormat.VideoFormatInfo != null) ? this.PreferredVideoFormat.VideoFormatInfo.CapabilityNumber : Constants.CameraVideoFormatNumberDefault;
                // Saved boundary values use the unit given by Constants.CameraPropertyUnitType;
                // this is the reverse of the conversion PopulateUnitText applies when loading.
                unitType = new Unit(Constants.CameraPropertyUnitType);
                this.ApplicationServices.ApplicationPreference.CameraPreferences.VideoBoundaryRectangleLowerLeftX = Unit.ConvertToUnits(this.ApplicationUnit, unitType, this.VideoLowerLeftPointX);
                this.ApplicationServices.ApplicationPreference.CameraPreferences.VideoBoundaryRectangleLowerLeftY = Unit.ConvertToUnits(this.ApplicationUnit, unitType, this.VideoLowerLeftPointY);
                this.ApplicationServices.ApplicationPreference.CameraPreferences.VideoBoundaryRectangleUpperRightX = Unit.ConvertToUnits(this.ApplicationUnit, unitType, this.VideoUpperRightPointX);
                this.ApplicationServices.ApplicationPreference.CameraPreferences.VideoBoundaryRectangleUpperRightY = Unit.ConvertToUnits(this.ApplicationUnit, unitType, this.VideoUpperRightPointY);
                // The fallback camera is saved as an empty name, which the IsNullOrEmpty check in
                // NotifyState maps back to fallbackCamera on the next load.
                this.ApplicationServices.ApplicationPreference.CameraPreferences.CameraName = this.PreferredCamera == this.fallbackCamera ? string.Empty : this.PreferredCamera.Name;
                this.ApplicationServices.ApplicationPreference.CameraPreferences.ShowVideo = this.ShowVideo;
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, unitType);
                throw;
            }
        }

        /// <summary>
        /// perform validation of camera preference values        
        /// </summary>
        /// <returns>true if all the properties are valid; false otherwise</returns>        
        public bool ValidateValues()
        {
            try
            {
                // No rule is checked, so this always returns true.
                bool result = true;
                
                return result;
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this);
                throw;
            }
        }
        #endregion PreferenceVMBase overrides

        #region Private Helper Methods
        /// <summary>
        /// Notifies the camera preference view model and populates the data collections and other bindable fields
        /// </summary>
        private void NotifyState()
        {
            CameraPreferences preferenceSettings = null;
            DSDevice camera = null;

            try
            {
                // Rebuilds the camera list first; that selects fallbackCamera, which in turn
                // refills VideoFormatCollection with the fallback format and selects it.
                this.PopulatePropertyEditors();
                // The flag stops the ApplicationUnit setter from converting the boundary
                // coordinates while the initial unit is loaded; PopulateUnitText loads them in
                // that unit at the end of this method.
                this.suppressNotifications = true;
                this.ApplicationUnit = this.ApplicationServices.ApplicationPreference.ApplicationDefaultUnit;
                this.suppressNotifications = false;

                preferenceSettings = this.ApplicationServices.ApplicationPreference.CameraPreferences;
                camera = null;
                // An empty stored name means the fallback was saved. A non-empty name is matched
                // exactly against the detected cameras, taking the first on duplicates; a saved
                // camera that is no longer detected also ends in the fallback branch.
                if (!string.IsNullOrEmpty(preferenceSettings.CameraName))
                {
                    camera = this.CameraCollection.Where(a => a.Name == preferenceSettings.CameraName).FirstOrDefault();

                }

                if (camera != null)
                {
                    // Order matters: setting PreferredCamera rebuilds the format list and selects
                    // its first entry, so the stored format is chosen afterwards, and RefreshRate
                    // comes last because a format change overwrites it with the format's maximum.
                    this.PreferredCamera = camera;
                    // If none of this camera's formats has the stored capability number,
                    // FirstOrDefault yields null, and when that changes the selection
                    // OnVideoFormatChanged falls back to the default refresh-rate bounds.
                    this.PreferredVideoFormat = this.VideoFormatCollection.Where(a => a.VideoFormatInfo.CapabilityNumber == preferenceSettings.CameraCapabilityIndex).FirstOrDefault();
                    this.RefreshRate = preferenceSettings.VideoRefreshRate;
                }
                else
                {
                    // The stored format index and refresh rate are ignored in this branch; the
                    // fallback format and the default rate are used instead.
                    this.PreferredCamera = this.fallbackCamera;
                    this.PreferredVideoFormat = this.fallbackVideoFormatInfo;
                    this.RefreshRate = Constants.CameraVideoRefreshRateDefault;
                }

                // ShowVideo is loaded in both branches; PopulateUnitText then sets the unit label,
                // the location limits and the boundary coordinates.
                this.ShowVideo = preferenceSettings.ShowVideo;
                this.PopulateUnitText();
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, preferenceSettings, camera);
                throw;
            }
        }

        /// <summary>
        /// Builds the display text of a video format.
        /// </summary>
        /// <param name="videoFormat">The video format.</param>
        private static string PopulateUnitText(VideoFormatInfo videoFormat)
        {
            // Formats with the current culture, passing sub-format, width and height as arguments
            // 0, 1 and 2 of the localized pattern; OnCameraChanged uses the result as each
            // format's display text.
            try
            {
                return string.Format(CultureInfo.CurrentCulture, LocalizingResources.VideoSuportedFormatFormat, videoFormat.SubFormat, videoFormat.Width, videoFormat.Height);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, videoFormat);
                throw;
            }

        }

        /// <summary>
        /// Populates all the editors.
        /// </summary>
        private void PopulatePropertyEditors()
        {
            IEnumerable<DSDevice> tempHolder = null;
            try
            {
                // Clearing and re-adding keeps fallbackCamera first whatever detection returns;
                // when no cameras are found, the list holds only the fallback.
                this.CameraCollection.Clear();
                this.CameraCollection.Add(this.fallbackCamera);


                tempHolder = CameraOnCanvas.GetAvailableCameras();
                foreach (var camera in tempHolder)
                {
                    this.CameraCollection.Add(camera);
                }

                // The list always contains fallbackCamera at index 0, so FirstOrDefault selects
                // it, and the assignment runs OnCameraChanged.
                this.PreferredCamera = this.CameraCollection.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, tempHolder);
                throw;
            }
        }

        /// <summary>
        /// Populates the video formats supported by the selected camera
        /// </summary>
        private void OnCameraChanged()
        {
            VideoFormatInfo[] videoFormats = default(VideoFormatInfo[]);
            int count = default(int);
            VideoFormatInfo info = default(VideoFormatInfo);
            try
            {
                // The previous camera's formats are removed in place; as an ObservableCollection
                // it reports the clear and each later add to its bindings.
                this.VideoFormatCollection.Clear();

                if (this.PreferredCamera != this.fallbackCamera)
                {
                    // The supported formats are looked up by the selected camera's Name.
                    videoFormats = CameraOnCanvas.GetSupportedVideoFormats(this.PreferredCamera.Name);
                    for (count = 0; count < videoFormats.Length; count += 1)
                    {
                        info = videoFormats[count];
                        // Entries reporting zero width or zero height are skipped; if every entry
                        // is skipped, the collection stays empty and PreferredVideoFormat becomes
                        // null below.
                        if(info.Width!=0  && info.Height!=0)
                         this.VideoFormatCollection.Add(new VideoFormatData(info, PopulateUnitText(info)));
                    }
                }
                else
                {
                    this.VideoFormatCollection.Add(this.fallbackVideoFormatInfo);
                }

                // Selecting the first format runs OnVideoFormatChanged only when it differs from
                // the stored one.
                this.PreferredVideoFormat = this.VideoFormatCollection.FirstOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, videoFormats, count, info);
                throw;
            }
        }

        /// <summary>
        /// Populates the refresh rate and location points based on the selected video format
        /// </summary>
        private void OnVideoFormatChanged()
        {
            float min = default(float);
            float max = default(float);
            bool result = default(bool);

            try
            {
                // The locals start at the default bounds and are passed by ref to
                // GetVideoFormatFrameRanges, which can overwrite them.
                min = Constants.CameraMinimumRefreshRateDefault;
                max = Constants.CameraMaximumRefreshRateDefault;
                result = false;
                // The device is queried only for a real camera with a non-null format other than
                // the fallback; every other case reaches the default branch below with result
                // still false.
                if (this.PreferredCamera != this.fallbackCamera)
                {                        
                    if (this.PreferredVideoFormat != null)
                    {
                        if (this.PreferredVideoFormat != this.fallbackVideoFormatInfo)
                        {
                            result = CameraOnCanvas.GetVideoFormatFrameRanges(this.PreferredCamera.Name, this.PreferredVideoFormat.VideoFormatInfo.CapabilityNumber, ref min, ref max);
                            if (result)
                            {
                                this.MinimumRefreshRate = min;
                                this.MaximumRefreshRate = max;
                                // A successful query starts RefreshRate at the top of the range: a
                                // reported range of 5 to 30 gives MinimumRefreshRate 5,
                                // MaximumRefreshRate 30 and RefreshRate 30.
                                this.RefreshRate = max;
                            }
                        }
                    }
                }

                if (!result)
                {
                    this.MinimumRefreshRate = Constants.CameraMinimumRefreshRateDefault;
                    this.MaximumRefreshRate = Constants.CameraMaximumRefreshRateDefault;
                    // RefreshRate takes the local max, which holds the default maximum unless the
                    // query wrote to it before returning false.
                    this.RefreshRate = max;
                }

                // Raised by hand because the minimum and maximum setters do not notify;
                // RefreshRate is raised with them.
                this.RaisePropertyChanged(() => this.MaximumRefreshRate);
                this.RaisePropertyChanged(() => this.MinimumRefreshRate);
                this.RaisePropertyChanged(() => this.RefreshRate);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, min, max, result);
                throw;
            }
        }

        /// <summary>
        /// Application preference change event listener
        /// </summary>
        /// <param name="sender">Object raising event</param>
        /// <param name="e">Argument holding changed values</param>
        private void ApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                // The changed property's name is compared ordinally; changes to any other
                // preference are ignored.
                if (string.Compare(e.ChangedPropertyName, ApplicationPreference.ApplicationDefaultUnitPropertyName, StringComparison.Ordinal) == 0)
                {
                    // The cast expects ChangedProperty to hold a Unit for this property name.
                    // Assigning ApplicationUnit converts the current coordinates into the new
                    // unit, and PopulateUnitText then reloads them from the stored
                    // CameraPreferences, so the stored values expressed in the new unit replace
                    // the converted ones.
                    this.ApplicationUnit = (Unit)e.ChangedProperty;
                    this.PopulateUnitText();
                }
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Populates the unit text based on the unit type       
        /// </summary>
        private void PopulateUnitText()
        {
            CameraPreferences cp = default(CameraPreferences);
            Unit unitType = default(Unit), fromUnit = default(Unit);
            
            try
            {                   
                cp = this.ApplicationServices.ApplicationPreference.CameraPreferences;
                fromUnit = this.ApplicationUnit;
                // Only UnitType.Inch gets the inch label; every other unit type is labeled as
                // millimetres.
                if (fromUnit.UnitType == UnitType.Inch)
                {
                    this.UnitText = LocalizingResources.UnitInch;
                }
                else
                {
                    this.UnitText = LocalizingResources.UnitMM;
                }
                // Stored camera values are in the unit given by Constants.CameraPropertyUnitType
                // and are converted into the application unit below.
                unitType = new Unit(Constants.CameraPropertyUnitType);
                this.MaximumLocationPoint = Unit.ConvertToUnits(unitType, this.ApplicationUnit, Constants.CameraMaximumLocationPointBoundary);
                // The limits are symmetric around zero: if the boundary constant converts to 50 in
                // the application unit, the allowed range is -50 to 50.
                this.MinimumLocationPoint = -this.MaximumLocationPoint;
                // Replaces any edited coordinates with the values last saved in CameraPreferences.
                this.VideoLowerLeftPointX = Unit.ConvertToUnits(unitType, this.ApplicationUnit, cp.VideoBoundaryRectangleLowerLeftX);
                this.VideoLowerLeftPointY = Unit.ConvertToUnits(unitType, this.ApplicationUnit, cp.VideoBoundaryRectangleLowerLeftY);
                this.VideoUpperRightPointX = Unit.ConvertToUnits(unitType, this.ApplicationUnit, cp.VideoBoundaryRectangleUpperRightX);
                this.VideoUpperRightPointY = Unit.ConvertToUnits(unitType, this.ApplicationUnit, cp.VideoBoundaryRectangleUpperRightY);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, cp, unitType, fromUnit);
                throw;
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Frees the unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The work is done in Dispose(bool); SuppressFinalize tells the runtime that no
                // finalization is needed for this instance.
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this);
                throw;
            }
        }

        /// <summary>
        /// performs the finalization of all the objects
        /// </summary>
        /// <param name="disposing">Indicates if dispose should dispose the resources</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // The disposed flag turns every call after the first into a no-op.
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Only fallbackCamera, which this class created, is disposed; the detected
                        // cameras in CameraCollection are not disposed here.
                        if (this.fallbackCamera != null)
                        {
                            this.fallbackCamera.Dispose();
                        }
                    }

                    this.disposed = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionBox.Show(ex, this, disposing);
                throw;
            }
        }
        #endregion
    }
}
