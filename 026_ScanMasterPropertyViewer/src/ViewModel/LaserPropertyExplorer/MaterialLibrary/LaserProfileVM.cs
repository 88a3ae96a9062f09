/*
 * A view model for one laser profile file in a material library. It holds the chosen laser,
 * material and process, the color, the description, a sample image and a LaserPropertyPageVM with
 * the editable laser properties. LoadFromFile reads the file at FilePath into LaserProfile, scales
 * its properties to the service's units and copies the values into store-backed properties for the
 * UI. SetLaserProfile writes the UI values back into LaserProfile, and CheckChanged compares a
 * profile against the UI. HasError checks the required selections first. The isColorChanged flag
 * lets the file load only once until Reload clears it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using A;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public class LaserProfileVM : MaterialLibraryMenuItemVM
    {
        #region Fields

        private ILaserPropertyViewService laserPropertyViewService;

        /// <summary>
        /// Set to true after LoadFromFile has read an existing file, whether or not parsing
        /// succeeded. While it is true, LoadFromFile and ColorFromFile do not touch the file, so
        /// later calls keep the user's edits.
        /// </summary>
        private bool isColorChanged;

        /// <summary>
        /// The model behind this view model. It starts as an empty LaserProfile, LoadFromFile fills
        /// it from the file, and SetLaserProfile overwrites it with the UI values.
        /// </summary>
        private LaserProfile laserProfile;

        #endregion Fields
        public LaserProfileVM(ILaserPropertyViewService laserPropertyViewService, bool isReverseMappingFromFrequencyToWaveformEnabled)
        {
            LaserPropertyViewService = laserPropertyViewService;
            // The page gets the same service instance. Its LaserProperties are what
            // SetLaserProfile copies and what CheckChanged compares.
            this.LaserPropertyPageVM = new LaserPropertyPageVM(laserPropertyViewService, isReverseMappingFromFrequencyToWaveformEnabled);
            this.LaserProfile = new LaserProfile();
        }

        #region Properties

        protected ILaserPropertyViewService LaserPropertyViewService
        {
            get
            {
                return laserPropertyViewService;
            }

            set
            {
                laserPropertyViewService = value;
            }
        }

        public string Name
        {
            get
            {
                // Derived from the path on every read, so a FilePath of "lib/Steel_cut.lpf" gives
                // "Steel_cut".
                return System.IO.Path.GetFileNameWithoutExtension(this.FilePath);
            }
        }

        public LaserProfile LaserProfile
        {
            get
            {
                return laserProfile;
            }

            set
            {
                laserProfile = value;
            }
        }

        public Color Color
        {
            get 
            {
                return GetFromStore(() => this.Color);
            }
            set 
            {
                SetToStore(() => this.Color, value);
            }
        }

        public Color ColorFromFile
        {
            get
            {
                // The first read loads the file so the color comes from the profile. Later reads
                // return the current Color, including any edits.
                if (!isColorChanged)
                {
                    LoadFromFile();
                }

                return Color;
            }
        }

        public Bitmap SampleImage
        {
            get { return GetFromStore(() => this.SampleImage); }
            set { SetToStore(() => this.SampleImage, value); }
        }

        public string SelectedMaterial
        {
            get { return GetFromStore(() => this.SelectedMaterial); }
            set 
            {
                // MaterialError is raised again only when SetToStore reports a change, so bindings
                // query the error text again.
                if (this.SetToStore(() => this.SelectedMaterial, value))
                {
                    RaisePropertyChanged(() => this.MaterialError);
                }
            }
        }

        public LaserPropertyPageVM LaserPropertyPageVM
        {
            get { return GetFromStore(() => this.LaserPropertyPageVM); }
            set { this.SetToStore(() => this.LaserPropertyPageVM, value); }
        }

        public string SelectedProcess
        {
            get { return GetFromStore(() => this.SelectedProcess); }
            set
            {
                if (this.SetToStore(() => this.SelectedProcess, value))
                {
                    RaisePropertyChanged(() => this.ProcessError);
                }
            }
        }

        public string SelectedLaser
        {
            get { return GetFromStore(() => this.SelectedLaser); }
            set
            { 
                if (this.SetToStore(() => this.SelectedLaser, value))
                {
                    RaisePropertyChanged(() => this.LaserError);
                    // Choosing a laser pushes the profile's stored properties into the page.
                    // Clearing the selection passes null to the page.
                    if (SelectedLaser != null)
                    {
                        this.LaserPropertyPageVM.SetLaserProperties(this.LaserProfile.LaserProperties);
                    }
                    else
                    {
                        this.LaserPropertyPageVM.SetLaserProperties(null);
                    }
                }
            }
        }

        public string Description
        {
            get { return GetFromStore(() => this.Description); }
            set { this.SetToStore(() => this.Description, value); }
        }

        public string MaterialError
        {
            get
            {
                // Null or empty gives the localized error text, and an empty string means valid.
                // HasError relies on this contract.
                if (string.IsNullOrEmpty(this.SelectedMaterial))
                {
                    return PUK.ErrorMsg_MaterialError;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string LaserError
        {
            get
            {
                if (string.IsNullOrEmpty(this.SelectedLaser))
                {
                    return PUK.ErrorMsg_LaserError;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ProcessError
        {
            get
            {
                if (string.IsNullOrEmpty(this.SelectedProcess))
                {
                    return PUK.ErrorMsg_ProcessError;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public DelegateCommand LoadImageCommand
        {
            get
            {
                // A new command instance is built on every get.
                return new DelegateCommand(new Action(this.LoadImageCommand_Execute));
            }
        }

        public DelegateCommand RemoveImageCommand
        {
            get
            {
                // The remove command can run only while SampleImage is not null.
                return new DelegateCommand(new Action(this.RemoveImageCommand_Execute), new Func<bool>(this.RemoveImageCommand_CanExecute));
            }
        }

        #endregion Properties

        #region Methods


        private void RemoveImage()
        {
            // Clears both the displayed bitmap and the serialized string, so CheckChanged and
            // SetLaserProfile both see no image.
            this.SampleImage = null;
            LaserProfile.ImageByteString = string.Empty;
        }

        /// <summary>
        /// To load a sample image
        /// </summary>
        private void LoadImage()
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.Title = PUK.OpenFileDialog_LoadImage;
            fileDialog.Filter = PUK.LaserProfile_LoadImageFilter;
            // A cancelled dialog leaves the current image and string unchanged.
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SampleImage = new Bitmap(fileDialog.FileName);
                // The file is opened a second time to build the Base64 string stored in the
                // profile.
                LaserProfile.ImageByteString = GetByteString(fileDialog.FileName);
            }
        }

        private static string GetByteString(string fileName)
        {
            System.Drawing.Image img = System.Drawing.Image.FromFile(fileName);
            System.IO.MemoryStream ms = new System.IO.MemoryStream(); ;
            // Saving with RawFormat keeps the image's original encoding, such as PNG or JPEG,
            // rather than converting it to another format.
            img.Save(ms, img.RawFormat);
            byte[] dest = ms.ToArray();
            img.Dispose();
            return Convert.ToBase64String(dest);
        }

        private bool IsSampleImageChanged(LaserProfile laserProfile)
        {
            // Unchanged in two cases: there is no image and the string is null or empty, or there
            // is an image and the decoded string compares equal to it. Anything else counts as
            // changed, for example an image with an empty string, or no image with a non-empty
            // string.
            if (this.SampleImage == null)
            {
                if (string.IsNullOrEmpty(laserProfile.ImageByteString))
                {
                    return false;
                }
            }
            else if (!string.IsNullOrEmpty(laserProfile.ImageByteString))
            {
                if (ImageUtil.IsEquals(SampleImage, BitmapUtil.StringToBitmap(laserProfile.ImageByteString)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// To check if two colors are equal
        /// </summary>
        private static bool IsSameColor(Color first, Color second)
        {
            // Only the ARGB components are compared. System.Drawing.Color.Equals also compares
            // name and known-color state, so a named color and an ARGB-built color with the same
            // channels would differ under Equals.
            if (first.A == second.A)
                if (first.R == second.R)
                    if (first.G == second.G)
                        if (first.B == second.B)
                            return true;

            return false;
        }

        private bool CanRemoveImage()
        {
            return this.SampleImage != null;
        }

        #endregion Methods
        public void LoadFromFile()
        {
            if (!isColorChanged)
            {
                // If the file is missing nothing happens and the flag stays false, so a later call
                // tries again.
                if (File.Exists(FilePath))
                {
                    string errorMessage;
                    if (this.LaserProfile.LoadLaserProfile(FilePath, out errorMessage))
                    {
                        // The properties are scaled from the file's unit to the service's current
                        // units before DistanceUnit is overwritten. Reversing the order would make
                        // the source unit equal the target unit, and the scaling would do nothing.
                        ScanMasterDesigner.Framework.LaserPropertyUtil.ScaleLaserProperties(this.LaserProfile.LaserProperties, LaserProfile.DistanceUnit.CreateUnit(), this.LaserPropertyViewService.Units);
                        this.LaserProfile.DistanceUnit = this.LaserPropertyViewService.Units.UnitType;
                        // The page is filled before the selections are assigned. The SelectedLaser
                        // setter pushes the same properties again only if the laser value actually
                        // changes.
                        this.LaserPropertyPageVM.SetLaserProperties(this.LaserProfile.LaserProperties);
                        // This is an exact type match, so subclasses of
                        // MaterialLibraryLoadEditorVM skip this step. The loaded profile's
                        // material and process are added to the library lists only when they are
                        // not already there, which avoids duplicates.
                        if (this.LaserPropertyViewService.GetType() == typeof(MaterialLibraryLoadEditorVM))
                        {
                            MaterialLibraryLoadEditorVM materialLoadEditorVM = (MaterialLibraryLoadEditorVM)this.LaserPropertyViewService;
                            if (!materialLoadEditorVM.LaserProfileLibrary.MaterialList.Contains(this.LaserProfile.Material))
                            {
                                materialLoadEditorVM.LaserProfileLibrary.MaterialList.Add(this.LaserProfile.Material);
                            }
                            if (!materialLoadEditorVM.LaserProfileLibrary.ProcessList.Contains(this.LaserProfile.LaserProcess))
                            {
                                materialLoadEditorVM.LaserProfileLibrary.ProcessList.Add(this.LaserProfile.LaserProcess);
                            }
                        }
                        this.SelectedMaterial = this.LaserProfile.Material;
                        this.SelectedLaser = this.LaserProfile.Laser;
                        this.SelectedProcess = this.LaserProfile.LaserProcess;

                        this.Color = LaserProfile.Color;
                        this.Description = this.LaserProfile.Description;
                        // A null image string leaves SampleImage as it was.
                        if (this.LaserProfile.ImageByteString != null)
                        {                            
                            this.SampleImage = BitmapUtil.StringToBitmap(LaserProfile.ImageByteString);
                        }
                    }
                    else
                    {
                        // On a parse failure the message is shown and none of the view model's
                        // values are changed.
                        var result = errorMessage.ShowError();
                    }
                    // The flag is set after both success and failure.
                    isColorChanged = true;
                }
            }
        }
        /// <summary>
        /// get from VM and save back to LaserProfile, you can save this to file when attach this with LaserProperty page, in this case, you will need import/export.
        /// </summary>
        internal void SetLaserProfile()
        {
            // Records the service's current unit, the same unit LoadFromFile scaled the properties
            // into.
            this.LaserProfile.DistanceUnit = this.LaserPropertyViewService.Units.UnitType;
            this.LaserProfile.Laser = this.SelectedLaser;
            this.LaserProfile.Material = this.SelectedMaterial;
            this.LaserProfile.LaserProcess = this.SelectedProcess;
            // A fresh LaserProperties object receives copies of the page's base properties, so the
            // profile does not hold the page's own instance.
            this.LaserProfile.LaserProperties = new LaserProperties();
            this.LaserProfile.LaserProperties.CopyBaseProperties(this.LaserPropertyPageVM.LaserProperties);

            // sets laser profile WobblePattern and WobblePatternType
            // sets laser profile SelectedWobbleRecipe of name only

            if (this.LaserPropertyPageVM.SelectedWobbleType == "Circular")
            {
                // Only the Circular branch also sets WobblePatternType. Lissajous and Custom set
                // only the pattern, and any other wobble type sets no pattern here.
                this.LaserProfile.LaserProperties.WobblePattern = this.LaserPropertyPageVM.CircularWobblePattern;
                this.LaserProfile.LaserProperties.WobblePatternType = WobblePatternType.Circular;
            }
            else if (this.LaserPropertyPageVM.SelectedWobbleType == "Lissajous")
            {
                this.LaserProfile.LaserProperties.WobblePattern = this.LaserPropertyPageVM.LissajousWobblePattern;
            }
            else if (this.LaserPropertyPageVM.SelectedWobbleType == "Custom")
            {
                this.LaserProfile.LaserProperties.WobblePattern = this.LaserPropertyPageVM.CustomWobblePattern;
            }

            // The recipe name is copied only when ApplyWobbleRecipe is true. Otherwise it is not
            // assigned by this method.
            if (this.LaserPropertyPageVM.ApplyWobbleRecipe)
            {
                this.LaserProfile.LaserProperties.SelectedWobbleRecipeName = this.LaserPropertyPageVM.SelectedWobbleRecipeName;
            }

            
            this.LaserProfile.Description = this.Description;
            Color color = this.Color;
            LaserProfile.Color = color;
        }

        /// <summary>
        /// make sure all the mandatory field is filled.
        /// </summary>
        /// <returns> false if no error</returns>
        internal bool HasError()
        {
            // The checks run in a fixed order: laser, then material, then process. Only the first
            // failing message is shown.
            if (!string.IsNullOrEmpty(this.LaserError))
            {
                this.LaserError.ShowError();
                return true;
            }
            else if (!string.IsNullOrEmpty(this.MaterialError))
            {
                var result = MaterialError.ShowError();

                return true;
            }
            else if (!string.IsNullOrEmpty(this.ProcessError))
            {
                this.ProcessError.ShowError();

                return true;
            }

            return false;
        }

        /// <summary>
        /// compare laserProfile with model, return true if the model has been changed. LaserProfile is assume the same as the file while the model is from UI.
        /// </summary>
        internal bool CheckChanged(LaserProfile laserProfile)
        {
            // Returns true at the first field that differs and false only when every check
            // matches. Color and properties come first, and the image check, which decodes the
            // stored string, comes last.
            bool returnValue = true;

            if (!IsSameColor(laserProfile.Color, this.Color))
            {
                return returnValue;
            }

            if (!laserProfile.LaserProperties.AreEqualLaserProperties(this.LaserPropertyPageVM.LaserProperties))
            {
                return returnValue;
            }

            if (laserProfile.Description != Description)
            {
                return returnValue;
            }

            if (laserProfile.Laser != SelectedLaser)
            {
                return returnValue;
            }

            if (laserProfile.LaserProcess != SelectedProcess)
            {
                return returnValue;
            }

            if (laserProfile.Material != SelectedMaterial)
            {
                return returnValue;
            }

            if (IsSampleImageChanged(laserProfile))
            {
                return returnValue;
            }

            return false;
        }

        internal void Reload()
        {
            // The flag must be cleared first, because LoadFromFile does nothing while it is true.
            // If the file exists, reloading overwrites the selections, color, description and
            // image with the file's values.
            this.isColorChanged = false;
            LoadFromFile();
        }

        internal void RefreshLaserProperties()
        {
            // Does the same work as the SelectedLaser setter without needing the selection to
            // change, so callers can resync the page with LaserProfile.LaserProperties.
            RaisePropertyChanged(() => this.LaserError);
            if (SelectedLaser != null)
            {
                this.LaserPropertyPageVM.SetLaserProperties(this.LaserProfile.LaserProperties);
            }
            else
            {
                this.LaserPropertyPageVM.SetLaserProperties(null);
            }
        }

        private void LoadImageCommand_Execute()
        {
            // The command handlers forward to private helpers so the commands stay thin.
            this.LoadImage();
        }

        private void RemoveImageCommand_Execute()
        {
            this.RemoveImage();
        }

        private bool RemoveImageCommand_CanExecute()
        {
            return this.CanRemoveImage();
        }
    }
}
