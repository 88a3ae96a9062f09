/*
 * Backs a dialog where the user picks an existing or new image, then an existing or new layer, and
 * the OK button's enabled state. Most values live in the base class's property store through
 * GetFromStore and SetToStore. Turning on an image radio option resets the layer options,
 * refreshes the layer list and the suggested layer name from ImageLayerMap and
 * LayerNameSuggestionMap for SelectedImageName, and recomputes CanEnableOKButton. Until
 * IsInitialized is true, the refresh does nothing and every OK check returns true, so the maps and
 * SelectedImageName must be filled before it is set.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ScanMaster.CadForms
{
    public class MoveToImageVM : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
    {
        #region Private Member
        private List<String> m_ExistingImageNameList;
        private List<String> m_ExistingLayerNameList;
        /// <summary>
        /// Gates the map lookups in UpdateLayerOption and the checks in CanEnableOKButtonStatus;
        /// setting it does not trigger either.
        /// </summary>
        private bool m_IsInitialized = false;
        /// <summary>
        /// True while an existing image is chosen; it picks which branch CanEnableOKButtonStatus
        /// uses, so it must be set before anything that recomputes the OK state.
        /// </summary>
        private bool m_HideCreateLayerOption;
        #endregion

        #region Constructor
        public MoveToImageVM()
        {
            m_ExistingImageNameList = new List<String>();
            m_ExistingLayerNameList = new List<string>();
            m_HideCreateLayerOption = false;
        }
        #endregion

        #region Public Property And Getter Setter
        public bool IsInitialized
        {
            get 
            {
                return m_IsInitialized; 
            }
            set 
            {
                m_IsInitialized = value;
            }
        }

        public bool ExistingImageRadioEnable
        {
            get => GetFromStore(() => ExistingImageRadioEnable);
            set
            {
                SetToStore(() => ExistingImageRadioEnable, value);
            }
        }

        /// <summary>
        /// Only a change to true has side effects; clearing the option just stores false.
        /// </summary>
        public bool ExistingImageSelect
        {
            get => GetFromStore(() => ExistingImageSelect);
            set
            {
                SetToStore(() => ExistingImageSelect, value);
                
                if (ExistingImageSelect == true)
                {
                    // Set before UpdateLayerOption because that call assigns
                    // EnteredLayerNameValue, whose setter already recomputes the OK state with
                    // this flag.
                    m_HideCreateLayerOption = true;
                    ExistingLayerSelectReadOnlyStatus = false;
                    NewLayerSelect = false;
                    ExistingLayerSelect = false;

                    ExistingLayerRadioEnableStatus = false;

                    UpdateLayerOption();

                    // Keeps the stored OK state untouched before initialization, since
                    // CanEnableOKButtonStatus would return true then.
                    if (IsInitialized == true)
                    {
                        CanEnableOKButton = CanEnableOKButtonStatus();
                    }
                }
            }
        }

        public bool NewImageSelect
        {
            get => GetFromStore(() => NewImageSelect);
            set
            {
                SetToStore(() => NewImageSelect, value);

                if (NewImageSelect == true)
                {
                    // This assignment recomputes the OK state while m_HideCreateLayerOption still
                    // holds its old value; the recompute at the end of this block corrects it.
                    EnteredLayerNameValue = "Layer";
                    //if New Image is selected then they can only select new layer
                    //nothing is selected
                    m_HideCreateLayerOption = false;
                    NewLayerSelect = false;
                    ExistingLayerSelect = false;

                    //if New Image is selected then they can only select new layer
                    //the existing layer read only status should be false
                    ExistingLayerSelectReadOnlyStatus = false;

                    // If a new image is selected they can only create layer for the new image
                    ExistingLayerRadioEnableStatus = false;

                    // Not guarded by IsInitialized, so before initialization this enables the OK
                    // button.
                    CanEnableOKButton = CanEnableOKButtonStatus();
                }
            }
        }

        public bool ExistingLayerSelect 
        {
            get => GetFromStore(() => ExistingLayerSelect);
            set
            {
                SetToStore(() => ExistingLayerSelect, value);                
            }
        }

        public bool ExistingLayerSelectReadOnlyStatus 
        {
            get => GetFromStore(() => ExistingLayerSelectReadOnlyStatus);
            set
            {
                SetToStore(() => ExistingLayerSelectReadOnlyStatus, value);

            }
        }

        public bool ExistingLayerRadioEnableStatus
        {
            get => GetFromStore(() => ExistingLayerRadioEnableStatus);
            set
            {
                SetToStore(() => ExistingLayerRadioEnableStatus, value);
            }
        }

        public bool NewLayerSelect
        {
            get => GetFromStore(() => NewLayerSelect);
            set
            {
                SetToStore(() => NewLayerSelect, value);
            }
        }

        public bool CanEnableOKButton
        {
            get => GetFromStore(() => CanEnableOKButton);
            set
            {
                SetToStore(() => CanEnableOKButton, value);
            }
        }

        public List<String> ExistingImageNameList 
        { 
            get
            {
                return m_ExistingImageNameList;
            }
            set
            {
                m_ExistingImageNameList = value;
            }
        }

        /// <summary>
        /// Every change reloads the layer list and suggested name; once initialized, the name must
        /// be a key of both maps, or the dictionary indexer throws.
        /// </summary>
        public string SelectedImageName
        {
            get => GetFromStore(() => SelectedImageName);
            set
            {
                SetToStore(() => SelectedImageName, value);
                UpdateLayerOption();
                
            }
        }

        /// <summary>
        /// Each edit re-runs the validation, so the OK button follows typing in the image name box.
        /// </summary>
        public string EnteredImageNameValue
        {
            get => GetFromStore(() => EnteredImageNameValue);
            set
            {
                SetToStore(() => EnteredImageNameValue, value);
                CanEnableOKButton = CanEnableOKButtonStatus();
            }
        }

        /// <summary>
        /// Filled from ImageLayerMap for the selected image; it holds that map's own list instance
        /// rather than a copy.
        /// </summary>
        public List<String> ExistingLayerNameList
        {
            get => GetFromStore(() => ExistingLayerNameList);
            set
            {
                SetToStore(() => ExistingLayerNameList, value);
            }
        }

        public string SelectedLayerName
        {
            get => GetFromStore(() => SelectedLayerName);
            set
            {
                SetToStore(() => SelectedLayerName, value);
            }
        }

        public string EnteredLayerNameValue
        {
            get => GetFromStore(() => EnteredLayerNameValue);
            set
            {
                SetToStore(() => EnteredLayerNameValue, value);
                CanEnableOKButton = CanEnableOKButtonStatus();
            }
        }

        /// <summary>
        /// Maps each image name to its layer names; used both to fill the layer list and to reject
        /// duplicate image or layer names.
        /// </summary>
        public Dictionary<String, List<String>> ImageLayerMap
        {
            get => GetFromStore(() => ImageLayerMap);
            set
            {
                SetToStore(() => ImageLayerMap, value);
            }
        }

        /// <summary>
        /// Maps each image name to the layer name suggested when creating a new layer on it.
        /// </summary>
        public Dictionary<String, String> LayerNameSuggestionMap
        {
            get => GetFromStore(() => LayerNameSuggestionMap);
            set
            {
                SetToStore(() => LayerNameSuggestionMap, value);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Loads the selected image's layers, preselects the first one and replaces the entered
        /// layer name with the suggestion.
        /// </summary>
        private void UpdateLayerOption ()
        {
            if(IsInitialized == true)
            {
                //to update the existing layer combo box
                ExistingLayerNameList = ImageLayerMap[SelectedImageName];

                // An image with no layers leaves SelectedLayerName at its previous value.
                if (ExistingLayerNameList.Count > 0)
                {
                    SelectedLayerName = ExistingLayerNameList[0];
                }

                //to update and suggest the new layer name
                EnteredLayerNameValue = LayerNameSuggestionMap[SelectedImageName];
            }        
        }

        /// <summary>
        /// For a new image, the image name must pass CanComputeName, must not already be a key of
        /// ImageLayerMap, and the layer name must pass CanComputeName. For an existing image, only
        /// a new layer whose name matches one of that image's layers fails. For example, new image
        /// "Scan 2" with layer "Layer" gives true when "Scan 2" is not a key, while "2Scan" gives
        /// false.
        /// </summary>
        private bool CanEnableOKButtonStatus()
        {
            bool returnVal = true;

            if (IsInitialized == true)
            {
                if (m_HideCreateLayerOption == false)
                {
                    if (CanComputeName(EnteredImageNameValue) == true)
                    {
                        // if entered image name is not a duplicate of previous entered image name
                        if (ImageLayerMap != null)
                        {
                            // The comparison is case-sensitive, so "scan 2" is not treated as a
                            // duplicate of "Scan 2".
                            if (ImageLayerMap.Count > 0)
                            {
                                foreach (string key in ImageLayerMap.Keys)
                                {
                                    if (key.Equals(EnteredImageNameValue) == true)
                                    {
                                        returnVal = false;
                                        break;
                                    }
                                }
                            }
                        }

                        //if the image is not existing then only it will check for duplicate name for its secondary object
                        if (returnVal == true)
                        {
                            // Reached only when the image name is valid and unused, so the result
                            // becomes the layer name's validity.
                            if (CanComputeName(EnteredLayerNameValue) == true)
                            {
                                //if the layer is able to be computed then only return true
                                returnVal = true;

                            }
                            else
                            {
                                //if the layer unable to be computed return false
                                returnVal = false;

                            }

                        }

                    }
                    else
                    {
                        returnVal = false;
                    }
                }
                else
                {
                    // With ExistingLayerSelect, or with neither layer option chosen, the result
                    // stays true.
                    if (ExistingImageSelect == true)
                    {
                        if (NewLayerSelect == true)
                        {
                            //if the new layer that they wanted to add is equal to the existing 
                            //then return false or else return true
                            foreach (string key in ImageLayerMap[SelectedImageName])
                            {
                                if (key.Equals(EnteredLayerNameValue) == true)
                                {
                                    returnVal = false;
                                    break;
                                }
                            }

                        }
                    }
                   
                }
                
            }

            
            return returnVal;
        }

        /// <summary>
        /// Returns false for null or blank input; otherwise the name must start with an ASCII
        /// letter followed only by letters, digits or spaces. "Layer 2" passes, while "2Layer",
        /// "Layer_2" and " Layer" fail; trailing spaces pass.
        /// </summary>
        private bool CanComputeName (string name)
        {
            bool result = false;

            if (name != null)
            {
                //to allow only alphabet and number for the image name and layer name
                if (name.Trim().Length > 0)
                {
                    // A new Regex is built on every call, which happens on each keystroke through
                    // the name setters.
                    Regex rg = new Regex("^[a-zA-Z][a-zA-Z0-9 ]*$");
                    if(rg.IsMatch(name) == true)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
